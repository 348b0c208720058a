/*
 * Inspector attributes, each handing out an IHandler that takes the attribute through Initialize
 * and changes how the marked field or method is drawn. Most cache one handler per attribute
 * instance on the first request. The group attributes ExpandGroup and Tab return a new handler on
 * every call and carry a group name that their container handlers read. The color attributes take
 * red, green and blue and fix alpha at 1.
 */
using System;
using EditorExtension.CuriousInspector.AttributeHandlers;
using UnityEngine;

namespace CuriousAttributes
{
	public abstract class MyAttribute : Attribute, IAttribute {

		public abstract IHandler GetHandler ();
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class Button : MyAttribute, IAttribute {
		/// <summary>
		/// ButtonHandler uses this as the drawn label text.
		/// </summary>
		public readonly string name;

		public Button(string _name) {
			this.name = _name;
		}

		private ButtonHandler handler;

		public override IHandler GetHandler ()
		{
			// The cache lives in this attribute instance, so only callers holding the same
			// instance share it.
			if (handler == null)
				handler = new ButtonHandler ();
			return handler;
		}
	}

	public abstract class GroupAttribute : MyAttribute
	{
		public abstract override IHandler GetHandler();

		/// <summary>
		/// Only subclasses can set the name; both group attributes set it from their constructor
		/// argument.
		/// </summary>
		public string groupname { get; protected set; }
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class ExpandGroup : GroupAttribute
	{
		public ExpandGroup(string _groupname) {
			groupname = _groupname;
		}

		public override IHandler GetHandler ()
		{
			// Returns a new handler on each call, so requests share nothing.
			return new ExpandGroupHandler ();
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class Tab : GroupAttribute
	{
		public Tab(string _tabname) {
			this.groupname = _tabname;
		}
		
		public override IHandler GetHandler ()
		{
			return new TabHandler();
		}
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Method)]
	public class BackgroundColor : MyAttribute
	{
		public readonly Color color;
		/// <summary>
		/// Unity colors run from 0 to 1 per channel, so pass (1, 0.5, 0) rather than (255, 128, 0).
		/// </summary>
		public BackgroundColor(float r, float g, float b) {
			this.color = new Color (r, g, b, 1);
		}

		BackgroundColorHandler handler;

		public override IHandler GetHandler ()
		{
			if (handler == null)
				handler = new BackgroundColorHandler ();
			return handler;
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class TextColor : MyAttribute
	{
		public readonly Color color;
		public TextColor(float r, float g, float b) {
			this.color = new Color (r, g, b, 1);
		}
		
		TextColorHandler handler;
		
		public override IHandler GetHandler ()
		{
			if (handler == null)
				handler = new TextColorHandler ();
			return handler;
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class Label : MyAttribute
	{
		public readonly string name;

		public Label(string _name) {
			this.name = _name;
		}

		LabelHandler handler;
		
		public override IHandler GetHandler ()
		{
			if (handler == null)
				handler = new LabelHandler ();
			return handler;
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class Prefab : MyAttribute
	{
		/// <summary>
		/// Prefab, Scene, DisplayOnly and Hide carry no data; the attribute's presence alone
		/// selects their handler.
		/// </summary>
		PrefabHandler handler;
		
		public override IHandler GetHandler ()
		{
			if (handler == null)
				handler = new PrefabHandler ();
			return handler;
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class Scene : MyAttribute
	{
		SceneHandler handler;
		
		public override IHandler GetHandler ()
		{
			if (handler == null)
				handler = new SceneHandler ();
			return handler;
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class DisplayOnly : MyAttribute
	{
		DisplayOnlyHandler handler;

		public override IHandler GetHandler ()
		{
			if (handler == null)
				handler = new DisplayOnlyHandler ();
			return handler;
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class Hide : MyAttribute
	{
		HideHandler handler;
		
		public override IHandler GetHandler ()
		{
			if (handler == null)
				handler = new HideHandler ();
			return handler;
		}
	}
}
