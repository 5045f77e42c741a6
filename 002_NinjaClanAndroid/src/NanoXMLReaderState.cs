namespace SyteVik
{
    public enum NanoXMLReaderState
    {
        Element,
        EndElement
    }
}
