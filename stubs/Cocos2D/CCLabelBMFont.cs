// Stand-in for Cocos2D-XNA's CCLabelBMFont: a bitmap-font label. Fonts are art and don't ship, so it keeps its text
// (its size is CharWidth x LineHeight per character) and writes "Label: text" to CCLog.Output whenever a label that is
// on the running scene and visible gets new text, or enters the scene.
using System;

namespace Cocos2D
{
	public class CCLabelBMFont : CCSpriteBatchNode, ICCRGBAProtocol
	{
		public const float CharWidth = 16;
		public const float LineHeight = 32;

		private string MyText = string.Empty;
		private byte MyOpacity = 255;
		private CCColor3B MyColor = CCColor3B.White;

		public CCLabelBMFont() { AnchorPoint = new CCPoint(0.5f, 0.5f); }

		public CCLabelBMFont(string text, string fntFile) : this(text, fntFile, -1, CCTextAlignment.Left) { }

		public CCLabelBMFont(string text, string fntFile, float width, CCTextAlignment alignment) : this()
		{
			FntFile = fntFile;
			Width = width;
			HorizontalAlignment = alignment;
			MyText = text ?? string.Empty;
		}

		public string FntFile { get; set; }
		public float Width { get; set; }
		public CCTextAlignment HorizontalAlignment { get; set; }
		public virtual string Text { get { return MyText; } set { SetString(value); } }

		public void SetString(string text) { SetString(text, true); }

		public void SetString(string text, bool needUpdate)
		{
			text = text ?? string.Empty;
			if (text == MyText)
			{
				return;
			}
			MyText = text;
			WriteIfShown();
		}

		public virtual byte Opacity { get { return MyOpacity; } set { MyOpacity = value; } }
		public virtual CCColor3B Color { get { return MyColor; } set { MyColor = value; } }

		public override CCSize ContentSize
		{
			get
			{
				string[] lines = MyText.Split('\n');
				int longest = 0;
				foreach (string line in lines)
				{
					longest = Math.Max(longest, line.Length);
				}
				return new CCSize(longest * CharWidth, MyText.Length == 0 ? 0 : lines.Length * LineHeight);
			}
			set
			{
			}
		}

		public override bool Visible
		{
			get { return base.Visible; }
			set
			{
				bool wasVisible = base.Visible;
				base.Visible = value;
				if (value && !wasVisible)
				{
					WriteIfShown();
				}
			}
		}

		public override void OnEnter()
		{
			base.OnEnter();
			WriteIfShown();
		}

		private void WriteIfShown()
		{
			if (IsRunning && MyText.Length > 0 && IsVisibleOnStage)
			{
				CCLog.Write("Label: " + MyText.Replace("\n", " / "));
			}
		}
	}
}
