/*
 * Three difficulty levels, from PACIFIC through NORMAL to HARD.
 */
using ModelShark;
using UnityEngine;

    public enum Difficulty 
    {
        PACIFIC,
        NORMAL,
        HARD
    };
