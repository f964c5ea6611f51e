// Stand-in for Xamarin.Android (Mono.Android) Android.Graphics/Hardware/Media: plain signatures so the app compiles; the host is not rebuilt.
using System;
using System.IO;
using Android.Content;
using Android.Runtime;

namespace Android.Graphics
{
    public enum Format { Unknown = 0 }

    public struct Color { public static Color Transparent => default; public static Color Argb(int alpha, int red, int green, int blue) => default; }

    public sealed class Bitmap : Java.Lang.Object
    {
        public int Width => 0;
        public int Height => 0;
        /// <summary>
        /// Unlike Android, which builds the bitmap, this stub's CreateBitmap always gives null,
        /// Compress writes nothing and returns false, and Width and Height read 0.
        /// </summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter) => null;
        public bool Compress(CompressFormat format, int quality, Stream stream) => false;
        public sealed class CompressFormat : Java.Lang.Object { public static CompressFormat Jpeg => null; }
    }

    /// <summary>
    /// DecodeStream always gives null here, where Android decodes the stream and gives null only
    /// when it cannot.
    /// </summary>
    public class BitmapFactory : Java.Lang.Object { public static Bitmap DecodeStream(Stream stream) => null; }

    public class Matrix : Java.Lang.Object { public bool PostRotate(float degrees) => false; }

    public class Paint : Java.Lang.Object
    {
        public Color Color { get; set; }
        public bool AntiAlias { get; set; }
        public float StrokeWidth { get; set; }
    }

    public class Canvas : Java.Lang.Object
    {
        public virtual void DrawCircle(float cx, float cy, float radius, Paint paint) { }
        public virtual void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint) { }
    }

    public class Point : Java.Lang.Object { public int X { get; set; } public int Y { get; set; } }

    public sealed class Rect : Java.Lang.Object { public int Top, Bottom; }

    public class PorterDuff : Java.Lang.Object { public sealed class Mode : Java.Lang.Object { public static Mode Multiply => null; } }

    public class SurfaceTexture : Java.Lang.Object { }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object { }
    public class ColorDrawable : Drawable { public ColorDrawable(Color color) { } }
    public class AnimationDrawable : Drawable { public void Start() { } }
}

namespace Android.Graphics.Drawables.Shapes { internal static class NamespaceMarker { } }

namespace Android.Hardware
{
    public enum SensorDelay { Normal = 3 }
    public enum SensorStatus { Unreliable = 0 }
    public enum SensorType { Accelerometer = 1, MagneticField = 2 }

    public interface ISensorEventListener { void OnAccuracyChanged(Sensor sensor, [GeneratedEnum] SensorStatus accuracy); void OnSensorChanged(SensorEvent e); }

    public sealed class Sensor : Java.Lang.Object { public SensorType Type => default; }

    public class SensorEvent : Java.Lang.Object { public Sensor Sensor { get; set; } public System.Collections.Generic.IList<float> Values { get; set; } }

    public abstract class SensorManager : Java.Lang.Object
    {
        public virtual Sensor GetDefaultSensor([GeneratedEnum] SensorType type) => null;
        public virtual bool RegisterListener(ISensorEventListener listener, Sensor sensor, [GeneratedEnum] SensorDelay samplingPeriodUs) => false;
        public virtual void UnregisterListener(ISensorEventListener listener) { }
        /// <summary>
        /// GetRotationMatrix always returns false and leaves r unfilled, and GetOrientation hands
        /// back values unchanged, where Android computes both from the sensor readings.
        /// </summary>
        public static bool GetRotationMatrix(float[] r, float[] i, float[] gravity, float[] geomagnetic) => false;
        public static float[] GetOrientation(float[] r, float[] values) => values;
    }

    // The stand-in device has no sensors.
    internal sealed class DeviceSensorManager : SensorManager { }
}

namespace Android.Media
{
    public enum MediaError { Unknown = 1 }
    public enum Orientation { Normal = 1, Rotate180 = 3, Rotate90 = 6, Rotate270 = 8 }

    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";
        public ExifInterface(string filename) { }
        /// <summary>
        /// Any tag gives defaultValue here, where Android reads the file's Exif data.
        /// </summary>
        public int GetAttributeInt(string tag, int defaultValue) => defaultValue;
    }

    public class MediaPlayer : Java.Lang.Object
    {
        public MediaPlayer() { }
        public bool IsPlaying => false;
        public bool Looping { get; set; }
        public int VideoHeight => 0;
        public int VideoWidth => 0;
        public void Pause() { }
        public void Prepare() { }
        public void Start() { }
        public void Stop() { }
        public void SetDataSource(Context context, Net.Uri uri) { }
        public void SetDisplay(Views.ISurfaceHolder sh) { }
        public void SetScreenOnWhilePlaying(bool screenOn) { }
        public void SetOnCompletionListener(IOnCompletionListener listener) { }
        public void SetOnErrorListener(IOnErrorListener listener) { }
        public void SetOnPreparedListener(IOnPreparedListener listener) { }
        public interface IOnCompletionListener { void OnCompletion(MediaPlayer mp); }
        public interface IOnErrorListener { bool OnError(MediaPlayer mp, [GeneratedEnum] MediaError what, int extra); }
        public interface IOnPreparedListener { void OnPrepared(MediaPlayer mp); }
    }
}
