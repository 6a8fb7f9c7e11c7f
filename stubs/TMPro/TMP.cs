// Stand-in for TextMeshPro (TMPro), written for this project: a text graphic keeps its text; the input field
// keeps what was typed; the dropdown keeps its options and raises onValueChanged when its value changes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        [SerializeField] private string m_text = "";
        public string text { get => m_text; set => m_text = value; }
    }

    public class TMP_InputField : Selectable
    {
        [SerializeField] private string m_Text = "";
        public string text { get => m_Text; set => m_Text = value; }
    }

    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        [SerializeField] private int m_Value;
        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();

        public List<OptionData> options => m_Options;
        public void ClearOptions() => m_Options.Clear();
        public void AddOptions(List<string> names) => m_Options.AddRange(names.Select(n => new OptionData { text = n }));

        public int value
        {
            get => m_Value;
            set
            {
                if (value == m_Value || m_Options.Count == 0) return;
                m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
                onValueChanged.Invoke(m_Value);
            }
        }
    }
}
