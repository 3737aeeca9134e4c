using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Dbasic.EnhancedControls
{
	/// <summary>
	/// A control that hooks its own events to the program's subs by name.
	/// </summary>
	public interface IEnhancedControl
	{
		void AddRunTimeEvent(string eventName, string subName);
	}

	/// <summary>
	/// A form that fills the primary screen. The program draws on graphics, which shows as the
	/// form's background.
	/// </summary>
	public class CEnhancedForm : Form
	{
		private b4p b4p;
		public string name;
		public Graphics graphics;

		public CEnhancedForm(b4p b4p)
		{
			this.b4p = b4p;
			StartPosition = FormStartPosition.Manual;
			Bounds = Screen.PrimaryScreen.Bounds;
			BackgroundImage = new Bitmap(Width, Height);
			graphics = Graphics.FromImage(BackgroundImage);
		}

		/// <summary>
		/// Hooks the form's events to the subs named name + "_" + the event's name.
		/// </summary>
		public void AddEvents()
		{
			b4p.CEnhancedObject.AddEventsForUnknownControls(this, name);
		}

		/// <summary>
		/// Before the message loop runs, makes this the form that the program's Application.Run shows
		/// (and the main form, if there is none yet); once the loop runs, shows it at once.
		/// </summary>
		public void show()
		{
			if (b4p.mainForm == null)
				b4p.mainForm = this;
			if (Application.MessageLoop)
				Show();
			else
				b4p.shownForm = this;
		}

		/// <summary>
		/// Closing the main form closes the program.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			if (this == b4p.mainForm)
				b4p.CloseProgram();
		}
	}

	public class CEnhancedPanel : Panel
	{
		private b4p b4p;
		public string name;

		public CEnhancedPanel(b4p b4p)
		{
			this.b4p = b4p;
		}

		public void AddEvents()
		{
			b4p.CEnhancedObject.AddEventsForUnknownControls(this, name);
		}
	}

	public class CEnhancedButton : Button
	{
		private b4p b4p;
		public string name;

		public CEnhancedButton(b4p b4p)
		{
			this.b4p = b4p;
		}

		public void AddEvents()
		{
			b4p.CEnhancedObject.AddEventsForUnknownControls(this, name);
		}
	}

	public class CEnhancedRadioBtn : RadioButton
	{
		private b4p b4p;
		public string name;

		public CEnhancedRadioBtn(b4p b4p)
		{
			this.b4p = b4p;
		}

		public void AddEvents()
		{
			b4p.CEnhancedObject.AddEventsForUnknownControls(this, name);
		}
	}

	/// <summary>
	/// A button that shows MyBitmap, stretched over it when imageMode is "cStretchImage", with its
	/// Text over the image. When Transparent, the program's transColor is left out of the image.
	/// </summary>
	public class CEnhancedImageButton : Control
	{
		private b4p b4p;
		public string name;
		public Bitmap MyBitmap;
		public string imageMode;
		public bool Transparent;

		public CEnhancedImageButton(b4p b4p)
		{
			this.b4p = b4p;
		}

		public void AddEvents()
		{
			b4p.CEnhancedObject.AddEventsForUnknownControls(this, name);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (MyBitmap != null)
			{
				ImageAttributes attributes = new ImageAttributes();
				if (Transparent)
					attributes.SetColorKey(b4p.transColor, b4p.transColor);
				Rectangle dest = imageMode == "cStretchImage" ? ClientRectangle : new Rectangle(0, 0, MyBitmap.Width, MyBitmap.Height);
				e.Graphics.DrawImage(MyBitmap, dest, 0, 0, MyBitmap.Width, MyBitmap.Height, GraphicsUnit.Pixel, attributes);
			}
			TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Invalidate();
		}
	}

	/// <summary>
	/// A label; when Transparent, the parent's background shows through it.
	/// </summary>
	public class CEnhancedLabel : Label
	{
		public string name;
		private bool transparent;

		public CEnhancedLabel(b4p b4p)
		{
		}

		public bool Transparent
		{
			get { return transparent; }
			set
			{
				transparent = value;
				if (value)
					BackColor = Color.Transparent;
			}
		}
	}

	public class CEnhancedTimer : System.Windows.Forms.Timer
	{
		private b4p b4p;
		public string name;

		public CEnhancedTimer(b4p b4p)
		{
			this.b4p = b4p;
		}

		public void AddEvents()
		{
			b4p.CEnhancedObject.AddEventsForUnknownControls(this, name);
		}
	}
}
