// Stand-in for the ModelShark tooltip asset: TooltipManager and TooltipTrigger with its tooltip's text fields.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ModelShark
{
    public class TooltipManager : MonoBehaviour
    {
    }

    /// <summary>Holds the tooltip a UI element shows: its text fields and their parameter values.</summary>
    public class TooltipTrigger : MonoBehaviour
    {
        public Tooltip Tooltip = new Tooltip();
        public List<ParameterizedTextField> parameterizedTextFields = new List<ParameterizedTextField>();
    }

    [Serializable]
    public class Tooltip
    {
        public List<TextField> TextFields = new List<TextField>();
    }

    [Serializable]
    public class TextField
    {
        public Text Text;
    }

    [Serializable]
    public class ParameterizedTextField
    {
        public string value;
    }
}
