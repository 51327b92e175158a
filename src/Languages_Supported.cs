/*
 * The two languages offered: English, with value 0, and Spanish.
 */
using ModelShark;
using UnityEngine;

    public enum Languages_Supported 
    {
        English,
        Spanish
    };
