/*
 * Data asset holding an icon, a title and sections of heading, text, link text and url, plus a
 * layout flag; it has no behavior of its own.
 */
using System;
using UnityEngine;

public class Readme : ScriptableObject
{
    public Texture2D icon;
    public string title;
    public Section[] sections;
    public bool loadedLayout;

    [Serializable]
    public class Section
    {
        public string heading, text, linkText, url;
    }
}
