/*
 * Container handlers for the ExpandGroup and Tab attributes. Initialize copies the attribute's
 * group name, which ContainerName then returns, and the draw settings are left unchanged.
 */
using CuriousAttributes;
using EditorExtension.CuriousInspector;
using UnityEngine;

namespace EditorExtension.CuriousInspector.AttributeHandlers
{
	public class ExpandGroupHandler : IContainerHandler
	{
		string groupName;
		
		public void Initialize(IAttribute attribute)
		{
			// Throws InvalidCastException for any attribute other than ExpandGroup; ContainerName
			// stays null until this runs.
			groupName = ((ExpandGroup)attribute).groupname;
		}

		public void SetDrawSettings(DrawSettings settings)
		{}

		public string ContainerName
		{
			get { return groupName; }
		}
	}

	public class TabHandler: ISingleLocalContainerHandler
	{
		string tabName;

		public void Initialize(IAttribute attribute)
		{
			tabName = ((Tab)attribute).groupname;
		}
		
		public void SetDrawSettings(DrawSettings settings)
		{}
		
		public string ContainerName
		{
			get { return tabName; }
		}
	}
}
