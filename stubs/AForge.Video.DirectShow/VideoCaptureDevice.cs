// Device stand-in for the AForge.Video.DirectShow library, which no registry here serves.
// It is not DirectShow: it lists one USB camera and keeps that camera's picture settings in
// memory, each within a range with a step and a default, so the program runs without a device.
using System;
using System.Collections.Generic;

namespace AForge.Video.DirectShow
{
    public enum VideoProcAmpProperty
    {
        Brightness,
        Contrast,
        Hue,
        Saturation,
        Sharpness,
        Gamma,
        Gain,
        PowerLineFrequency
    }

    public enum VideoProcAmpFlags
    {
        None,
        Auto,
        Manual
    }

    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11d0-BD3B-00A0C911CE86");
    }

    public class FilterInfo
    {
        public string Name { get; private set; }
        public string MonikerString { get; private set; }

        public FilterInfo(string name, string monikerString)
        {
            Name = name;
            MonikerString = monikerString;
        }
    }

    /// <summary>
    /// Lists the devices of a category: one stand-in camera for video input, none otherwise.
    /// </summary>
    public class FilterInfoCollection : List<FilterInfo>
    {
        public FilterInfoCollection(Guid category)
        {
            if (category == FilterCategory.VideoInputDevice)
            {
                Add(new FilterInfo("USB Camera (stand-in)", @"@device:pnp:\\?\usb#vid_1234&pid_5678&mi_00#stand-in#{65e8773d-8f56-11d0-a3b9-00a0c9223196}\global"));
            }
        }
    }

    public class VideoCaptureDevice
    {
        class Setting
        {
            public int min, max, step, defaultValue, value;
            public VideoProcAmpFlags flags = VideoProcAmpFlags.Auto;

            public Setting(int min, int max, int step, int defaultValue)
            {
                this.min = min;
                this.max = max;
                this.step = step;
                this.defaultValue = defaultValue;
                value = defaultValue;
            }
        }

        // Filled once here, so the worker threads that read and the UI thread that writes never
        // change the dictionary itself.
        private readonly Dictionary<VideoProcAmpProperty, Setting> settings = new Dictionary<VideoProcAmpProperty, Setting>
        {
            { VideoProcAmpProperty.Brightness, new Setting(-64, 64, 1, 0) },
            { VideoProcAmpProperty.Contrast, new Setting(0, 95, 1, 32) },
            { VideoProcAmpProperty.Hue, new Setting(-2000, 2000, 1, 0) },
            { VideoProcAmpProperty.Saturation, new Setting(0, 100, 1, 64) },
            { VideoProcAmpProperty.Sharpness, new Setting(1, 7, 1, 2) },
            { VideoProcAmpProperty.Gamma, new Setting(100, 300, 1, 100) },
            { VideoProcAmpProperty.Gain, new Setting(0, 100, 1, 0) },
            // 1 is 50 Hz, 2 is 60 Hz.
            { VideoProcAmpProperty.PowerLineFrequency, new Setting(1, 2, 1, 1) }
        };

        public VideoCaptureDevice(string monikerString)
        {
        }

        public bool GetVideoProperty(VideoProcAmpProperty property, out int value, out VideoProcAmpFlags flags)
        {
            Setting s = settings[property];
            value = s.value;
            flags = s.flags;
            return true;
        }

        public bool GetVideoPropertyRange(VideoProcAmpProperty property, out int minValue, out int maxValue, out int stepSize, out int defaultValue, out VideoProcAmpFlags flags)
        {
            Setting s = settings[property];
            minValue = s.min;
            maxValue = s.max;
            stepSize = s.step;
            defaultValue = s.defaultValue;
            flags = s.flags;
            return true;
        }

        // A value outside the range is refused, as a camera refuses it.
        public bool SetVideoProperty(VideoProcAmpProperty property, int value, VideoProcAmpFlags controlFlags)
        {
            Setting s = settings[property];
            if (value < s.min || value > s.max)
            {
                return false;
            }
            s.value = value;
            s.flags = controlFlags;
            return true;
        }
    }
}
