/*
 * Text node that keeps a template string and writes text into whatever text components sit on its
 * object. SetText stores a new template and shows it as is, while the SetData overloads fill
 * numbered "^n" placeholders from their arguments and show the result without changing the
 * template. Every output path ends in SetValue, so any mix of legacy and TextMeshPro components on
 * the object gets the same string.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Telretor.Entities
{
    public class Text : Node
    {
        [Header("Text parameters")]
        [TextArea] public string parameter;

        public Text() : base() { }

        public void SetValue(string value)
        {
            // Each component kind is checked on its own, so an object carrying several of them has
            // all of them updated.
            var legacyText = GetComponents().text;
            if (legacyText)
            {
                legacyText.text = value;

            }
            var mesh = GetComponents().textMesh;
            if (mesh)
            {
                mesh.text = value;

            }

            var tmpMesh = GetComponent<TextMeshPro>();
            if (tmpMesh)
            {
                tmpMesh.text = value;

            }

            var tmpuGuiMesh = GetComponent<TextMeshProUGUI>();
            if (tmpuGuiMesh)
            {
                tmpuGuiMesh.text = value;
            }
        }
        public void SetText(string parameter)
        {
            this.parameter = parameter;
            SetValue(this.parameter);
        }
        public void SetData(params int[] parameters)
        {
            var label = this.parameter;
            // Counting down replaces higher placeholders first, so "^10" is filled before "^1" can
            // match its prefix; "^1 of ^2" with (3, 5) becomes "^1 of 5", then "3 of 5".
            for (var index = parameters.Length; index > 0; index--)
            {
                label = label.Replace(@"^" + index, parameters[index - 1].ToString());
            }
            SetValue(label);

        }
        public void SetData(params string[] parameters)
        {
            // The template itself is left untouched, so SetData can be called again with new
            // values.
            var label = this.parameter;
            for (var index = parameters.Length; index > 0; index--)
            {
                label = label.Replace(@"^" + index, parameters[index - 1]);
            }
            SetValue(label);
        }

    }
}
