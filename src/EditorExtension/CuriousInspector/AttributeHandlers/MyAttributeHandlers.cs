/*
 * Handlers that copy data from their attribute into the draw settings. Initialize stores the
 * Button or BackgroundColor attribute, and SetDrawSettings writes its name as the label text or
 * its color as the background.
 */
using CuriousAttributes;
using EditorExtension.CuriousInspector;
using UnityEngine;

namespace EditorExtension.CuriousInspector.AttributeHandlers
{
	public class ButtonHandler : IHandler
	{
		private Button button;
		
		public void Initialize(IAttribute attribute)
		{
			this.button = (Button)attribute;
		}
		/// <summary>
		/// Initialize must run first, because the stored attribute is read here.
		/// </summary>
		public void SetDrawSettings(DrawSettings drawSettings)
		{
			drawSettings.label.text = button.name;
		}
	}

	public class BackgroundColorHandler : IHandler
	{
		private BackgroundColor backgroundColor;
		
		public void Initialize(IAttribute attribute)
		{
			this.backgroundColor = (BackgroundColor)attribute;
		}
		
		public void SetDrawSettings(DrawSettings settings)
		{
			settings.backgroundColor = backgroundColor.color;
		}
	}
}
