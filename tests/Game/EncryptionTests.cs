using System.IO;
using SyteVik;
using Xunit;

namespace Tests.Game
{
    public class EncryptionTests
    {
        [Fact]
        public void SortStringSortsTheCharacters()
        {
            Assert.Equal("01Leelv", General.SortString("Level01"));
            Assert.Equal("Seginstt", General.SortString("Settings"));
        }

        [Fact]
        public void LevelXmlSurvivesTheXorRoundTripThroughAFile()
        {
            string xml = "<Level ScreenSize=\"640;360\" Commands=\"Music#LevelMusic1\nAir#Cloud\"><Border Type=\"Border\"><Point X=\"1.5\" Y=\"2\" /></Border></Level>";
            string key = General.SortString("Level" + 0 + 1);
            string path = Path.Combine(Path.GetTempPath(), "ninjaclan-xor-test-Level0-1.xml");

            string encrypted = General.XOREncrypt(xml, key);
            Assert.NotEqual(xml, encrypted);
            File.WriteAllText(path, encrypted);
            string decrypted = General.XORDecrypt(General.ReadAllFileText(path), key);
            File.Delete(path);

            Assert.Equal(xml, decrypted);
            var document = new NanoXMLDocument(decrypted);
            Assert.True(document.Read());
            Assert.Equal(NanoXMLReaderState.Element, document.ReaderState);
            Assert.Equal("Level", document.ReaderNode.Name);
            Assert.Equal("Music#LevelMusic1\nAir#Cloud", document.ReaderNode.GetAttribute("Commands").Value);
            Assert.Null(document.ReaderNode.GetAttribute("MapPoint"));
            Assert.Single(document.ReaderNode.SubNodes);
        }

        [Fact]
        public void SettingsLineSurvivesTheXorRoundTrip()
        {
            string line = "Version:6#Sound:True#Music:False#Language:English#HighScores:0,-1,1,0";
            string key = General.SortString("Settings");

            Assert.Equal(line, General.XORDecrypt(General.XOREncrypt(line, key), key));
        }
    }
}
