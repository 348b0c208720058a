/*
 * Finds Thing assets by name. On the first call, Find loads every Thing under the Resources folder
 * Things into a static dictionary, which stays shared and is not refreshed afterwards.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace ThingEngine
{
	public class ThingCollection : MonoBehaviour
	{
		static private Dictionary<string, Thing> things;

		static public Thing Find(string Name)
		{
			
			if (things == null)
			{
				things = new Dictionary<string, Thing>();
				var loadedThings = Resources.LoadAll<Thing>("Things");
				for (int i = 0; i < loadedThings.Length; i++)
				{
					// Keys are lowercase with spaces removed, so "Iron Axe" and "ironaxe" share
					// one key. Two assets whose names normalize alike make Add throw.
					things.Add(loadedThings[i].name.ToLowerInvariant().Replace(" ",""),loadedThings[i]);
				}
			}

			// The query is normalized the same way. A name with no match returns null, and a null
			// name throws.
			if (things.ContainsKey(Name.ToLowerInvariant().Replace(" ","")))
				return things[Name.ToLowerInvariant().Replace(" ","")];
			else
				return null;
		}
	}
}
