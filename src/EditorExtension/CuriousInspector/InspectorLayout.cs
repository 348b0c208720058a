/*
 * What the inspector draws for one component, as the attribute handlers set it: each serialized
 * field with the DrawSettings that its attributes' handlers give it (Initialize, then
 * SetDrawSettings) and the tab and expand group that its container handlers name, and each method
 * with a Button attribute with the label that its ButtonHandler draws. Base classes come first.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using CuriousAttributes;
using EditorExtension.CuriousInspector.AttributeHandlers;
using UnityEngine;

namespace EditorExtension.CuriousInspector
{
    public class InspectorLayout
    {
        public class Field
        {
            public FieldInfo field;
            public DrawSettings settings = new DrawSettings();
            public string tab;
            public string group;
        }

        public class ButtonMethod
        {
            public MethodInfo method;
            public DrawSettings settings = new DrawSettings();
        }

        public readonly List<Field> fields = new List<Field>();
        public readonly List<ButtonMethod> buttons = new List<ButtonMethod>();

        public InspectorLayout(MonoBehaviour component)
        {
            var types = new List<Type>();
            for (Type type = component.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                types.Insert(0, type);
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (Type type in types)
            {
                foreach (FieldInfo info in type.GetFields(flags))
                {
                    // Unity serializes public fields and those marked SerializeField
                    if (!(info.IsPublic || info.IsDefined(typeof(SerializeField))) || info.IsNotSerialized || info.IsInitOnly)
                        continue;
                    var field = new Field { field = info };
                    field.settings.label.text = info.Name;
                    foreach (MyAttribute attribute in info.GetCustomAttributes<MyAttribute>())
                    {
                        IHandler handler = Apply(attribute, field.settings);
                        if (handler is ISingleLocalContainerHandler tab)
                            field.tab = tab.ContainerName;
                        if (handler is IContainerHandler group)
                            field.group = group.ContainerName;
                    }
                    fields.Add(field);
                }
                foreach (MethodInfo info in type.GetMethods(flags))
                {
                    if (!info.IsDefined(typeof(CuriousAttributes.Button)))
                        continue;
                    var button = new ButtonMethod { method = info };
                    button.settings.label.text = info.Name;
                    foreach (MyAttribute attribute in info.GetCustomAttributes<MyAttribute>())
                    {
                        Apply(attribute, button.settings);
                    }
                    buttons.Add(button);
                }
            }
        }

        private static IHandler Apply(MyAttribute attribute, DrawSettings settings)
        {
            IHandler handler = attribute.GetHandler();
            handler.Initialize(attribute);
            handler.SetDrawSettings(settings);
            return handler;
        }
    }
}
