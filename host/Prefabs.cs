using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Host
{
    // The prefabs the repository lacks, as the editor would have saved them: a blank placeholder carrying the script
    // of the prefab's name, whose inspector references to the prefab's own parts (fields of the game's script types)
    // are children carrying those scripts. Prefab-specific inspector values are set by a method `Prefab_<name>`.
    public partial class GameHost
    {
        const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static void PrefabMade(string path, GameObject prefab)
        {
            Type script = game.GetType(prefab.name);
            if (script != null && typeof(Component).IsAssignableFrom(script))
            {
                WirePrefabParts(prefab.GetComponent(script), 0);
            }
            MethodInfo setup = typeof(GameHost).GetMethod("Prefab_" + prefab.name, BindingFlags.NonPublic | BindingFlags.Static);
            if (setup != null)
            {
                setup.Invoke(null, new object[] { prefab });
            }
            // A hero card's line-up simulator is the hero screen's, given by setSimulator: no prefab holds one of its own.
            foreach (HeroInfo info in prefab.GetComponentsInChildren<HeroInfo>(true))
            {
                if (info.simulator)
                {
                    DropSimulator(info);
                }
            }
            // A head's low-strength mark shows only through showLessStrength.
            foreach (player_head head in prefab.GetComponentsInChildren<player_head>(true))
            {
                head.iconLessStrength.SetActive(false);
            }
        }

        // Wires the component's blank inspector fields, then gives each null field of a script type a child carrying that
        // script. A scene-wide singleton (a script with a static field of its own type) is never part of a prefab: the
        // game's code sets those references.
        static void WirePrefabParts(Component component, int depth)
        {
            Placeholder.Wire(component);
            if (depth > 2)
            {
                return;
            }
            for (Type type = component.GetType(); type != null && type.Assembly == game; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(InstanceFields))
                {
                    if (field.IsStatic || (!field.IsPublic && !field.IsDefined(typeof(SerializeField), true)) || field.IsNotSerialized)
                    {
                        continue;
                    }
                    Type part = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
                    if (!IsPrefabPart(part))
                    {
                        continue;
                    }
                    if (field.FieldType.IsArray)
                    {
                        Array parts = (Array)field.GetValue(component);
                        if (parts == null || parts.Length == 0)
                        {
                            parts = Array.CreateInstance(part, Placeholder.arrayLength);
                            field.SetValue(component, parts);
                        }
                        for (int i = 0; i < parts.Length; i++)
                        {
                            if ((parts.GetValue(i) as UnityEngine.Object) == null)
                            {
                                parts.SetValue(Part(component, field.Name + i, part, depth), i);
                            }
                        }
                    }
                    else if ((field.GetValue(component) as UnityEngine.Object) == null)
                    {
                        field.SetValue(component, Part(component, field.Name, part, depth));
                    }
                }
            }
        }

        static bool IsPrefabPart(Type type)
        {
            if (type.Assembly != game || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                return false;
            }
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
            {
                if (field.FieldType == type)
                {
                    return false;
                }
            }
            return true;
        }

        static Component Part(Component owner, string name, Type script, int depth)
        {
            Transform child = owner.transform.Find(name);
            Component part = child.GetComponent(script);
            WirePrefabParts(part, depth + 1);
            return part;
        }

        // UI_Top: the resource counters start at "0", which updateAttributeShow compares the club's values with.
        static void Prefab_UI_Top(GameObject prefab)
        {
            UI_Top top = prefab.GetComponent<UI_Top>();
            top.MoneyLable.text = "0";
            top.OrganizationAbilityLable.text = "0";
            top.GuideAbilityLable.text = "0";
            top.ManageAbilityLable.text = "0";
            // The clock reads "hh:m0": updateTimeShow writes digits 0, 1 and 3; the colon and the last zero are the labels' own text.
            top.TimeList[2].text = ":";
            top.TimeList[4].text = "0";
        }
    }
}
