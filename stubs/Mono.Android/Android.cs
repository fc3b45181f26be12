// Stand-in for the Android OS, the host that the app's Android head runs on, which cannot run
// here: only the types that the head calls. The device's screen is the console: a toast prints.
using System;
using System.IO;

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }

    public static class Environment
    {
        public static Java.IO.File ExternalStorageDirectory =>
            new Java.IO.File(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), "sdcard"));
    }
}

namespace Java.IO
{
    public class File
    {
        public File(string path) => AbsolutePath = path;
        public string AbsolutePath { get; }
    }
}

namespace Android.Content.Res
{
    /// <summary>Opens the assets bundled with the app, which lie in the Assets folder beside it.</summary>
    public class AssetManager
    {
        public Stream Open(string fileName) => System.IO.File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", fileName));
    }
}

namespace Android.Content
{
    public class Context
    {
        public Res.AssetManager Assets { get; } = new Res.AssetManager();
    }
}

namespace Android.App
{
    public class Application
    {
        public static Content.Context Context { get; internal set; }
    }

    public class Activity : Content.Context
    {
        public Activity() => Application.Context = this;

        public bool IsFinishing { get; private set; }

        /// <summary>The device creates the activity.</summary>
        public void PerformCreate(OS.Bundle savedInstanceState) => OnCreate(savedInstanceState);

        protected virtual void OnCreate(OS.Bundle savedInstanceState)
        {
        }

        /// <summary>The device's back key.</summary>
        public virtual void OnBackPressed() => Finish();

        public void Finish() => IsFinishing = true;
    }
}

namespace Android.Widget
{
    public enum ToastLength { Short, Long }

    public class Toast
    {
        string _text;

        public static Toast MakeText(Content.Context context, string text, ToastLength duration) => new Toast { _text = text };

        public void Show() => Console.WriteLine("[toast] " + _text);
    }

    public class EditText
    {
        public Graphics.Drawables.Drawable Background { get; set; }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        readonly int _argb;

        Color(int argb) => _argb = argb;

        public static Color Transparent => new Color(0);
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable
    {
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) => Color = color;
        public Color Color { get; }
    }
}
