// Stand-in for UnityEngine's Screen, Random, inspector attributes, SystemLanguage and AsyncOperation.
using System;

namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    // A window of the last listed size until SetResolution is called; nothing is shown.
    public static class Screen
    {
        private static readonly Resolution[] sizes =
        {
            new Resolution { width = 1024, height = 768 },
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1600, height = 900 },
            new Resolution { width = 1920, height = 1080 }
        };

        public static Resolution[] resolutions
        {
            get { return (Resolution[])sizes.Clone(); }
        }

        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;

        /// <summary>
        /// fullscreen is ignored here, unlike Unity, which also switches full-screen mode.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        // Both bounds can be returned.
        public static float Range(float min, float max)
        {
            return min + (float)(generator.NextDouble() * (max - min));
        }

        // The maximum is never returned.
        public static int Range(int min, int max)
        {
            return min < max ? generator.Next(min, max) : min;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public readonly string tooltip;

        public TooltipAttribute(string tooltip)
        {
            this.tooltip = tooltip;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
            componentMenu = menuName;
        }

        public string componentMenu { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    /// <summary>
    /// Only two languages are defined here, unlike Unity's enum, which lists many more.
    /// </summary>
    public enum SystemLanguage
    {
        English,
        Russian
    }

    /// <summary>
    /// It has no members here, unlike Unity's, which reports isDone and progress.
    /// </summary>
    public class AsyncOperation
    {
    }
}
