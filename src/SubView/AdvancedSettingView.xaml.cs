/*
 * Shows a camera's image-adjustment properties (brightness, contrast, sharpness, saturation, hue,
 * gamma, gain and power-line anti-flicker) as sliders and a combo box, and writes every change
 * straight back to the shared CameraData.videoSource. On construction, initCamera reads each
 * property's current value and range on a worker thread, one after another. Each read posts its
 * results to the UI through the Dispatcher and keeps the property's default in a field. Slider
 * ValueChanged handlers write the value with the Manual flag. The per-property Reset handlers,
 * ResetAll and applySetting move the sliders back to those stored defaults or to a saved Profile.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using AForge.Video.DirectShow;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Threading.Tasks;
using System.Management;
using Camera_Control.ViewModel;

namespace Camera_Control.View.SubView
{
  public partial class AdvancedSettingView : UserControl
  {
    /// <summary>
    /// Default values for each property, filled in by the init methods from the camera's range
    /// query or from the fixed table for vid 342e / pid 0008. They are read later by the Reset
    /// handlers, ResetAll and applySetting. A property whose init failed, or never ran, keeps its
    /// default at 0.
    /// </summary>
    int brightnessDefault;
    int contrastDefault;
    int sharpnessDefault;
    int hueDefault;
    int saturationDefault;
    int gammaDefault;
    int gainDefault;
    /// <summary>
    /// Holds a camera-side power-line value (1 or 2), not a combo box index; ResetAll subtracts 1
    /// to turn it into the index.
    /// </summary>
    int powerlineDefault;

    public AdvancedSettingView()
    {
      InitializeComponent();
      // initCamera is async void, so the constructor returns at its first await and the controls
      // fill in later. Only the no-device path finishes before the view is shown.
      initCamera();
    }

    /// <summary>
    /// Each property query runs on the thread pool, and each is awaited before the next starts, so
    /// only one camera call is in flight at a time. The continuations come back to the UI context.
    /// The order here is also the order in which the sliders become enabled.
    /// </summary>
    public async void initCamera()
    {
      // Without a video source, every control is disabled at once and no camera call is made.
      if (CameraData.videoSource != null)
      {
        //Reset button
        SettingTab_ResetAllBtn.IsEnabled = true;

        //Brightness
        await Task.Run(() => { initBrightness(); });

        //Contrast
        await Task.Run(() => { initContrast(); });

        //Sharpness
        await Task.Run(() => { initSharpness(); });

        //Saturation
        await Task.Run(() => { initSaturation(); });

        //Gain
        await Task.Run(() => { initGain(); });

        //Anti-flicker
        await Task.Run(() => { initPowerline(); });

        //Hue
        await Task.Run(() => { initHue(); });

        //Gamma
        await Task.Run(() => { initGamma(); });
      }
      else
      {
        noDevice();
      }
    }

    /// <summary>
    /// Reads the current brightness from the camera and then its range, step and default, and posts
    /// them to the slider. The other init methods follow the same pattern for their own properties.
    /// It runs on a worker thread, so it writes only the default field directly and leaves every
    /// control to the dispatcher callback.
    /// </summary>
    private void initBrightness()
    {
      int min, max, step, currentValue = 0;
      VideoProcAmpFlags flag = VideoProcAmpFlags.None;
      long iTime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
      // If the read of the current value fails, the property is treated as unsupported: the range
      // is never queried and brightnessDefault keeps its old value.
      bool isSuccess = CameraData.videoSource.GetVideoProperty(VideoProcAmpProperty.Brightness, out currentValue, out flag);
      long exeTime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond - iTime;

      if (isSuccess)
      {
        // For the device with vid 342e and pid 0008, a fixed range of -64 to 64 with step 1 and
        // default 0 is used instead of asking the camera.
        if (CameraData.vid == "342e" && CameraData.pid == "0008")
        {
          min = -64;
          max = 64;
          step = 1;
          brightnessDefault = 0;
        }
        else
        {
          // Gives the slider its range, step and default. The step becomes TickFrequency, which
          // the Add and Reduce buttons use as their increment.
          CameraData.videoSource.GetVideoPropertyRange(VideoProcAmpProperty.Brightness, out min, out max, out step, out brightnessDefault, out flag);
        }

        // UI elements can only be touched on the dispatcher thread. BeginInvoke queues the update
        // and returns at once, so the update may run after the next property's query has already
        // started.
        Dispatcher.BeginInvoke(new ThreadStart(() =>
        {
          BrightnessSlider.IsEnabled = true;
          Brightnessslider.IsEnabled = true;
          BrightnessAdd.IsEnabled = true;
          BrightnessReduce.IsEnabled = true;
          BrightnessReset.IsEnabled = true;
          BrightnessText.IsEnabled = true;

          // The range is set before Value. If Value were assigned first, it would be coerced into
          // whatever range the slider had before.
          Brightnessslider.Minimum = min;
          Brightnessslider.Maximum = max;
          Brightnessslider.TickFrequency = step;
          Brightnessslider.Value = currentValue;
        }));
      }
      else
      {
        // Only these three controls are disabled when the read fails; the Add, Reduce and inner
        // slider controls keep their XAML state.
        Dispatcher.BeginInvoke(new ThreadStart(() =>
        {
          BrightnessSlider.IsEnabled = false;
          BrightnessReset.IsEnabled = false;
          BrightnessText.IsEnabled = false;
        }));
      }
    }

    /// <summary>
    /// Same flow as initBrightness for contrast. The fixed table for vid 342e / pid 0008 gives 0 to
    /// 95 with default 0.
    /// </summary>
    private void initContrast()
    {
      int min, max, step, currentValue = 0;
      VideoProcAmpFlags flag = VideoProcAmpFlags.None;
      long iTime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
      bool isSuccess = CameraData.videoSource.GetVideoProperty(VideoProcAmpProperty.Contrast, out currentValue, out flag);
      long exeTime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond - iTime;

      if (isSuccess)
      {
        if (CameraData.vid == "342e" && CameraData.pid == "0008")
        {
          min = 0;
          max = 95;
          step = 1;
          contrastDefault = 0;
        }
        else
        {
          CameraData.videoSource.GetVideoPropertyRange(VideoProcAmpProperty.Contrast, out min, out max, out step, out contrastDefault, out flag);
        }

        Dispatcher.BeginInvoke(new ThreadStart(() =>
        {
          ContrastSlider.IsEnabled = true;
          Contrastslider.IsEnabled = true;
          ContrastAdd.IsEnabled = true;
          ContrastReduce.IsEnabled = true;
          ContrastReset.IsEnabled = true;
          ContrastText.IsEnabled = true;

          Contrastslider.Minimum = min;
          Contrastslider.Maximum = max;
          Contrastslider.TickFrequency = step;
          Contrastslider.Value = currentValue;
        }));
      }
      else
      {
        Dispatcher.BeginInvoke(new ThreadStart(() =>
        {
          ContrastSlider.IsEnabled = false;
          ContrastReset.IsEnabled = false;
          ContrastText.IsEnabled = false;
        }));
      }
    }

    /// <summary>
    /// Same flow as initBrightness for sharpness. The fixed table for vid 342e / pid 0008 gives 1
    /// to 7 with default 2.
    /// </summary>
    private void initSharpness()
    {
      int min, max, step, currentValue = 0;
      VideoProcAmpFlags flag = VideoProcAmpFlags.None;
      long iTime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
      bool isSuccess = CameraData.videoSource.GetVideoProperty(VideoProcAmpProperty.Sharpness, out currentValue, out flag);
      long exeTime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond - iTime;

      if (isSuccess)
      {
        if (CameraData.vid == "342e" && CameraData.pid == "0008")
        {
          min = 1;
          max = 7;
          step = 1;
          sharpnessDefault = 2;
        }
        else
        {
          CameraData.videoSource.GetVideoPropertyRange(VideoProcAmpProperty.Sharpness, out min, out max, out step, out sharpnessDefault, out flag);
        }

        Dispatcher.BeginInvoke(new ThreadStart(() =>
        {
          SharpnessSlider.IsEnabled = true;
          Sharpnessslider.IsEnabled = true;
          SharpnessAdd.IsEnabled = true;
          SharpnessReduce.IsEnabled = true;
          SharpnessReset.IsEnabled = true;
          SharpnessText.IsEnabled = true;

          // For pid 0007 the default from the range query is replaced by 800, on the UI thread.
          // This happens only after the query ran, so Reset and ResetAll use 800 for that device.
          if (CameraData.vid == "342e" && CameraData.pid == "0007")
          {
            sharpnessDefault = 800;
          }

          Sharpnessslider.Minimum = min;
          Sharpnessslider.Maximum = max;
          Sharpnessslider.TickFrequency = step;
          Sharpnessslider.Value = currentValue;
        }));
      }
      else
      {
        Dispatcher.BeginInvoke(new ThreadStart(() =>
        {
          SharpnessSlider.IsEnabled = false;
          SharpnessReset.IsEnabled = false;
          SharpnessText.IsEnabled = false;
        }));
      }
    }

    /// <summary>
    /// Same flow as initBrightness for saturation. The fixed table for vid 342e / pid 0008 gives 0
    /// to 100 with default 64. Its enable and disable steps target ColorSaturationSlider instead of
    /// a control named after Saturation.
    /// </summary>
    private void initSaturation()
    {
      int min, max, step, currentValue = 0;
      VideoProcAmpFlags flag = VideoProcAmpFlags.None;
      long iTime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
      bool isSuccess = CameraData.videoSource.GetVideoProperty(VideoProcAmpProperty.Saturation, out currentValue, out flag);
      long exeTime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond - iTime;

      if (isSuccess)
      {
        if (CameraData.vid == "342e" && CameraData.pid == "0008")
        {
          min = 0;
          max = 100;
          step = 1;
          saturationDefault = 64;
        }
        else
        {
          CameraData.videoSource.GetVideoPropertyRange(VideoProcAmpProperty.Saturation, out min, out max, out step, out saturationDefault, out flag);
        }

        Dispatcher.BeginInvoke(new ThreadStart(() =>
        {
          ColorSaturationSlider.IsEnabled = true;
          Saturationslider.IsEnabled = true;
          SaturationAdd.IsEnabled = true;
          SaturationReduce.IsEnabled = true;
          SaturationReset.IsEnabled = true;
          SaturationText.IsEnabled = true;

          Saturationslider.Minimum = min;
          Saturationslider.Maximum = max;
          Saturationslider.TickFrequency = step;
          Saturationslider.Value = currentValue;
        }));
      }
      else
      {
        Dispatcher.BeginInvoke(new ThreadStart(() =>
        {
          ColorSaturationSlider.IsEnabled = false;
          SaturationReset.IsEnabled = false;
          SaturationText.IsEnabled = false;
        }));
      }
    }

    /// <summary>
    /// Same flow as initBrightness for hue. The fixed table for vid 342e / pid 0008 gives -2000 to
    /// 2000 with default 0.
    /// </summary>
    private void initHue()
    {
      int min, max, step, currentValue = 0;
      VideoProcAmpFlags flag = VideoProcAmpFlags.None;
      long iTime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
      bool isSuccess = CameraData.videoSource.GetVideoProperty(VideoProcAmpProperty.Hue, out currentValue, out flag);
      long exeTime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond - iTime;

      if (isSuccess)
      {
        if (CameraData.vid == "342e" && CameraData.pid == "0008")
        {
          min = -2000;
          max = 2000;
          step = 1;
          hueDefault = 0;
        }
        else
        {
          CameraData.videoSource.GetVideoPropertyRange(VideoProcAmpProperty.Hue, out min, out max, out step, out hueDefault, out flag);
        }

        Dispatcher.BeginInvoke(new ThreadStart(() =>
        {
          HueSlider.IsEnabled = true;
          Hueslider.IsEnabled = true;
          HueAdd.IsEnabled = true;
          HueReduce.IsEnabled = true;
          HueReset.IsEnabled = true;
          HueText.IsEnabled = true;

          Hueslider.Minimum = min;
          Hueslider.Maximum = max;
          Hueslider.TickFrequency = step;
          Hueslider.Value = currentValue;
        }));
      }
      else
      {
        Dispatcher.BeginInvoke(new ThreadStart(() =>
        {
          HueSlider.IsEnabled = false;
          HueReset.IsEnabled = false;
          HueText.IsEnabled = false;
        }));
      }
    }

    /// <summary>
    /// Same flow as initBrightness for gamma. The fixed table for vid 342e / pid 0008 gives 100 to
    /// 300 with default 100.
    /// </summary>
    private void initGamma()
    {
      int min, max, step, currentValue = 0;
      VideoProcAmpFlags flag = VideoProcAmpFlags.None;
      long iTime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
      bool isSuccess = CameraData.videoSource.GetVideoProperty(VideoProcAmpProperty.Gamma, out currentValue, out flag);
      long exeTime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond - iTime;

      if (isSuccess)
      {
        if (CameraData.vid == "342e" && CameraData.pid == "0008")
        {
          min = 100;
          max = 300;
          step = 1;
          gammaDefault = 100;
        }
        else
        {
          CameraData.videoSource.GetVideoPropertyRange(VideoProcAmpProperty.Gamma, out min, out max, out step, out gammaDefault, out flag);
        }

        Dispatcher.BeginInvoke(new ThreadStart(() =>
        {
          GammaSlider.IsEnabled = true;
          Gammaslider.IsEnabled = true;
          GammaAdd.IsEnabled = true;
          GammaReduce.IsEnabled = true;
          GammaReset.IsEnabled = true;
          GammaText.IsEnabled = true;

          Gammaslider.Minimum = min;
          Gammaslider.Maximum = max;
          Gammaslider.TickFrequency = step;
          Gammaslider.Value = currentValue;
        }));
      }
      else
      {
        Dispatcher.BeginInvoke(new ThreadStart(() =>
        {
          GammaSlider.IsEnabled = false;
          GammaReset.IsEnabled = false;
          GammaText.IsEnabled = false;
        }));
      }
    }

    /// <summary>
    /// Unlike the other init methods, gain has no fixed table. For vid 342e / pid 0008 the read is
    /// skipped, isSuccess stays false, and the gain controls end up disabled with gainDefault left
    /// unchanged.
    /// </summary>
    private void initGain()
    {
      int min, max, step, currentValue = 0;
      VideoProcAmpFlags flag = VideoProcAmpFlags.None;
      bool isSuccess = false;
      long iTime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;

      if (CameraData.vid == "342e" && CameraData.pid == "0008")
      {
        //GlobalShutter_1080P doesn't get the current value at all. No matter it success or not, just let it go.
      }
      else
      {
        isSuccess = CameraData.videoSource.GetVideoProperty(VideoProcAmpProperty.Gain, out currentValue, out flag);
      }

      long exeTime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond - iTime;

      if (isSuccess)
      {
        // The range is queried only after a successful read, so gainDefault is set only on this
        // path.
        CameraData.videoSource.GetVideoPropertyRange(VideoProcAmpProperty.Gain, out min, out max, out step, out gainDefault, out flag);

        Dispatcher.BeginInvoke(new ThreadStart(() =>
        {
          GainSlider.IsEnabled = true;
          Gainslider.IsEnabled = true;
          GainAdd.IsEnabled = true;
          GainReduce.IsEnabled = true;
          GainReset.IsEnabled = true;
          GainText.IsEnabled = true;

          Gainslider.Minimum = min;
          Gainslider.Maximum = max;
          Gainslider.TickFrequency = step;
          Gainslider.Value = currentValue;
        }));
      }
      else
      {
        Dispatcher.BeginInvoke(new ThreadStart(() =>
        {
          GainSlider.IsEnabled = false;
          GainReset.IsEnabled = false;
          GainText.IsEnabled = false;
        }));
      }
    }

    /// <summary>
    /// Maps the camera's power-line value onto the two-entry Powerline combo box and keeps its
    /// default in powerlineDefault. No range is applied to the control.
    /// </summary>
    private void initPowerline()
    {
      int currentValue = 0;
      VideoProcAmpFlags flag = VideoProcAmpFlags.None;
      long iTime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
      bool isSuccess = CameraData.videoSource.GetVideoProperty(VideoProcAmpProperty.PowerLineFrequency, out currentValue, out flag);
      long exeTime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond - iTime;

      if (isSuccess)
      {
        Dispatcher.BeginInvoke(new ThreadStart(() =>
        {
          Powerline.IsEnabled = true;

          // Camera value 1 selects index 0 and value 2 selects index 1. Any other value leaves the
          // combo box selection as it was.
          if (currentValue == 1)
          {
            Powerline.SelectedIndex = 0;
          }
          else if (currentValue == 2)
          {
            Powerline.SelectedIndex = 1;
          }
        }));

        // In this branch and in the else branch, the min, max and step locals are discarded; only
        // powerlineDefault survives.
        if (CameraData.vid == "342e" && CameraData.pid == "0008")
        {
          //GlobalShutter_1080P doesn't get the Min, Max, Step, Default value at all.
          int min;
          int max;
          int step;
          min = 1;
          max = 2;
          step = 1;
          powerlineDefault = 2;
        }
        else
        {
          int min, max, step;
          CameraData.videoSource.GetVideoPropertyRange(VideoProcAmpProperty.PowerLineFrequency, out min, out max, out step, out powerlineDefault, out flag);
        }
      }
      else
      {
        Dispatcher.BeginInvoke(new ThreadStart(() =>
        {
          Powerline.IsEnabled = false;
        }));
      }
    }

    //This is to reset all the UI
    //All the function should run in this using the function which didn't include Camera operation
    public void ResetAll()
    {
      if (CameraData.videoSource != null)
      {
        // Runs on the UI thread and touches only the controls, with no direct camera call. Each
        // assignment goes through the slider's ValueChanged handler, which writes the value with
        // the Manual flag, not Auto as the per-property Reset buttons do. Setting a slider to the
        // value it already holds raises no change.
        Brightnessslider.Value = brightnessDefault;
        Contrastslider.Value = contrastDefault;
        Sharpnessslider.Value = sharpnessDefault;
        Hueslider.Value = hueDefault;
        Saturationslider.Value = saturationDefault;
        Gammaslider.Value = gammaDefault;
        Gainslider.Value = gainDefault;
        // Turns the stored camera value into an index, for example a powerlineDefault of 2 gives
        // index 1. A default of 0 gives -1, which clears the selection.
        Powerline.SelectedIndex = (powerlineDefault - 1);
      }
    }

    /// <summary>
    /// Disables the same three controls per property that each init failure branch disables, plus
    /// Powerline and the reset-all button. It must run on the UI thread, and it does when called
    /// from initCamera before any await.
    /// </summary>
    public void noDevice()
    {
      //Brightness
      BrightnessSlider.IsEnabled = false;
      BrightnessReset.IsEnabled = false;
      BrightnessText.IsEnabled = false;

      //Contrast
      ContrastSlider.IsEnabled = false;
      ContrastReset.IsEnabled = false;
      ContrastText.IsEnabled = false;

      //Sharpness
      SharpnessSlider.IsEnabled = false;
      SharpnessReset.IsEnabled = false;
      SharpnessText.IsEnabled = false;

      //Hue
      HueSlider.IsEnabled = false;
      HueReset.IsEnabled = false;
      HueText.IsEnabled = false;

      //Color saturation
      ColorSaturationSlider.IsEnabled = false;
      SaturationReset.IsEnabled = false;
      SaturationText.IsEnabled = false;

      //Gamma
      GammaSlider.IsEnabled = false;
      GammaReset.IsEnabled = false;
      GammaText.IsEnabled = false;

      //Gain
      GainSlider.IsEnabled = false;
      GainReset.IsEnabled = false;
      GainText.IsEnabled = false;

      //Anti-flicker
      Powerline.IsEnabled = false;

      //Reset button
      SettingTab_ResetAllBtn.IsEnabled = false;
    }

    #region Gainslider
    //Gain Add
    private void GainAdd_Click(object sender, RoutedEventArgs e)
    {
      // Adds one step to the value and clamps it at Maximum. For example, value 98 with step 5 and
      // maximum 100 gives 103, which is clamped to 100. At Maximum the click does nothing, and
      // with a step of 0 the value stays the same.
      int GainsliderNewValue = (int)Gainslider.Value;
      if (GainsliderNewValue < (int)Gainslider.Maximum)
      {
        // TickFrequency is cast to int, so a fractional step below 1 truncates to 0 and the button
        // stops moving the value.
        GainsliderNewValue = GainsliderNewValue + (int)Gainslider.TickFrequency;
        if (GainsliderNewValue > (int)Gainslider.Maximum)
        {
          GainsliderNewValue = (int)Gainslider.Maximum;
        }
        Gainslider.Value = GainsliderNewValue;
      }
    }

    //Gain Reduce
    private void GainReduce_Click(object sender, RoutedEventArgs e)
    {
      // Mirror of GainAdd_Click: subtracts one step and clamps at Minimum. For example, value 2
      // with step 5 and minimum 0 gives -3, which is clamped to 0.
      int GainsliderNewValue = (int)Gainslider.Value;
      if (GainsliderNewValue > (int)Gainslider.Minimum)
      {
        GainsliderNewValue = GainsliderNewValue - (int)Gainslider.TickFrequency;
        if (GainsliderNewValue < (int)Gainslider.Minimum)
        {
          GainsliderNewValue = (int)Gainslider.Minimum;
        }
        Gainslider.Value = GainsliderNewValue;
      }
    }

    //Gain Slider
    private void Gainslider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
      if (CameraData.videoSource != null)
      {
        // The slider value is truncated to int before the write. Every slider movement, from the
        // user or from code, is sent as a manual setting.
        CameraData.videoSource.SetVideoProperty(VideoProcAmpProperty.Gain, (int)Gainslider.Value, VideoProcAmpFlags.Manual);
      }
    }

    //Gain Reset
    private void GainReset_Click(object sender, RoutedEventArgs e)
    {
      if (CameraData.videoSource != null)
      {
        // The slider is set first: its ValueChanged writes the default with the Manual flag, so
        // Auto is written last and stays in effect.
        Gainslider.Value = gainDefault;
        CameraData.videoSource.SetVideoProperty(VideoProcAmpProperty.Gain, gainDefault, VideoProcAmpFlags.Auto);
      }
    }
    #endregion

    #region Color Saturation
    //Saturation Add
    private void SaturationAdd_Click(object sender, RoutedEventArgs e)
    {
      // Same step-and-clamp logic as GainAdd_Click, using the saturation slider's TickFrequency
      // and Maximum.
      int saturationsliderNewValue = (int)Saturationslider.Value;
      if (saturationsliderNewValue < (int)Saturationslider.Maximum)
      {
        saturationsliderNewValue = saturationsliderNewValue + (int)Saturationslider.TickFrequency;
        if (saturationsliderNewValue > (int)Saturationslider.Maximum)
        {
          saturationsliderNewValue = (int)Saturationslider.Maximum;
        }
        Saturationslider.Value = saturationsliderNewValue;
      }
    }

    //Saturation Reduce
    private void SaturationReduce_Click(object sender, RoutedEventArgs e)
    {
      // Same step-and-clamp logic as GainReduce_Click, using the saturation slider's Minimum.
      int saturationsliderNewValue = (int)Saturationslider.Value;
      if (saturationsliderNewValue > (int)Saturationslider.Minimum)
      {
        saturationsliderNewValue = saturationsliderNewValue - (int)Saturationslider.TickFrequency;
        if (saturationsliderNewValue < (int)Saturationslider.Minimum)
        {
          saturationsliderNewValue = (int)Saturationslider.Minimum;
        }
        Saturationslider.Value = saturationsliderNewValue;
      }
    }

    //Saturation Slider
    private void Saturationslider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
      if (CameraData.videoSource != null)
      {
        // Writes saturation with the Manual flag whenever the slider value changes.
        CameraData.videoSource.SetVideoProperty(VideoProcAmpProperty.Saturation, (int)Saturationslider.Value, VideoProcAmpFlags.Manual);
      }
    }

    //Saturation Reset
    private void SaturationReset_Click(object sender, RoutedEventArgs e)
    {
      if (CameraData.videoSource != null)
      {
        // Same order as GainReset_Click: the slider write comes first and the Auto write last.
        Saturationslider.Value = saturationDefault;
        CameraData.videoSource.SetVideoProperty(VideoProcAmpProperty.Saturation, saturationDefault, VideoProcAmpFlags.Auto);
      }
    }
    #endregion

    #region Brightness
    //Brightness Add
    private void BrightnessAdd_Click(object sender, RoutedEventArgs e)
    {
      // Same step-and-clamp logic as GainAdd_Click. With the fixed brightness range for vid 342e /
      // pid 0008, value 63 plus step 1 reaches the maximum of 64.
      int brightsliderNewValue = (int)Brightnessslider.Value;
      if (brightsliderNewValue < (int)Brightnessslider.Maximum)
      {
        brightsliderNewValue = brightsliderNewValue + (int)Brightnessslider.TickFrequency;
        if (brightsliderNewValue > (int)Brightnessslider.Maximum)
        {
          brightsliderNewValue = (int)Brightnessslider.Maximum;
        }
        Brightnessslider.Value = brightsliderNewValue;
      }
    }

    //Brightness Reduce
    private void BrightnessReduce_Click(object sender, RoutedEventArgs e)
    {
      // Same step-and-clamp logic as GainReduce_Click, for brightness.
      int brightsliderNewValue = (int)Brightnessslider.Value;
      if (brightsliderNewValue > (int)Brightnessslider.Minimum)
      {
        brightsliderNewValue = brightsliderNewValue - (int)Brightnessslider.TickFrequency;
        if (brightsliderNewValue < (int)Brightnessslider.Minimum)
        {
          brightsliderNewValue = (int)Brightnessslider.Minimum;
        }
        Brightnessslider.Value = brightsliderNewValue;
      }
    }

    //Slider Changed
    private void Brightnessslider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
      if (CameraData.videoSource != null)
      {
        // Writes brightness with the Manual flag whenever the slider value changes.
        CameraData.videoSource.SetVideoProperty(VideoProcAmpProperty.Brightness, (int)Brightnessslider.Value, VideoProcAmpFlags.Manual);
      }
    }

    //Reset
    private void BrightnessReset_Click(object sender, RoutedEventArgs e)
    {
      if (CameraData.videoSource != null)
      {
        // The slider is moved before the Auto write, so the Auto flag is the last one sent to the
        // camera.
        Brightnessslider.Value = brightnessDefault;
        CameraData.videoSource.SetVideoProperty(VideoProcAmpProperty.Brightness, brightnessDefault, VideoProcAmpFlags.Auto);
      }
    }
    #endregion

    #region Contrast
    //Contrast Add
    private void ContrastAdd_Click(object sender, RoutedEventArgs e)
    {
      // Same step-and-clamp logic as GainAdd_Click, for contrast.
      int contsliderNewValue = (int)Contrastslider.Value;
      if (contsliderNewValue < (int)Contrastslider.Maximum)
      {
        contsliderNewValue = contsliderNewValue + (int)Contrastslider.TickFrequency;
        if (contsliderNewValue > (int)Contrastslider.Maximum)
        {
          contsliderNewValue = (int)Contrastslider.Maximum;
        }
        Contrastslider.Value = contsliderNewValue;
      }
    }

    //Contrast Reduce
    private void ContrastReduce_Click(object sender, RoutedEventArgs e)
    {
      // Same step-and-clamp logic as GainReduce_Click, for contrast.
      int contsliderNewValue = (int)Contrastslider.Value;
      if (contsliderNewValue > (int)Contrastslider.Minimum)
      {
        contsliderNewValue = contsliderNewValue - (int)Contrastslider.TickFrequency;
        if (contsliderNewValue < (int)Contrastslider.Minimum)
        {
          contsliderNewValue = (int)Contrastslider.Minimum;
        }
        Contrastslider.Value = contsliderNewValue;
      }
    }

    //Contrast Slider
    private void Contrastslider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
      if (CameraData.videoSource != null)
      {
        CameraData.videoSource.SetVideoProperty(VideoProcAmpProperty.Contrast, (int)Contrastslider.Value, VideoProcAmpFlags.Manual);
      }
    }

    //Contrast Reset
    private void ContrastReset_Click(object sender, RoutedEventArgs e)
    {
      if (CameraData.videoSource != null)
      {
        // Slider first, Auto write second, as in the other Reset handlers.
        Contrastslider.Value = contrastDefault;
        CameraData.videoSource.SetVideoProperty(VideoProcAmpProperty.Contrast, contrastDefault, VideoProcAmpFlags.Auto);
      }
    }
    #endregion

    #region Sharpness
    //Sharpness Add
    private void SharpnessAdd_Click(object sender, RoutedEventArgs e)
    {
      // Same step-and-clamp logic as GainAdd_Click, for sharpness.
      int sharpsliderNewValue = (int)Sharpnessslider.Value;
      if (sharpsliderNewValue < (int)Sharpnessslider.Maximum)
      {
        sharpsliderNewValue = sharpsliderNewValue + (int)Sharpnessslider.TickFrequency;
        if (sharpsliderNewValue > (int)Sharpnessslider.Maximum)
        {
          sharpsliderNewValue = (int)Sharpnessslider.Maximum;
        }
        Sharpnessslider.Value = sharpsliderNewValue;
      }
    }

    //Sharpness Reduce
    private void SharpnessReduce_Click(object sender, RoutedEventArgs e)
    {
      // Same step-and-clamp logic as GainReduce_Click, for sharpness.
      int sharpsliderNewValue = (int)Sharpnessslider.Value;
      if (sharpsliderNewValue > (int)Sharpnessslider.Minimum)
      {
        sharpsliderNewValue = sharpsliderNewValue - (int)Sharpnessslider.TickFrequency;
        if (sharpsliderNewValue < (int)Sharpnessslider.Minimum)
        {
          sharpsliderNewValue = (int)Sharpnessslider.Minimum;
        }
        Sharpnessslider.Value = sharpsliderNewValue;
      }
    }

    //Sharpness Slider
    private void Sharpnessslider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
      if (CameraData.videoSource != null)
      {
        CameraData.videoSource.SetVideoProperty(VideoProcAmpProperty.Sharpness, (int)Sharpnessslider.Value, VideoProcAmpFlags.Manual);
      }
    }

    //Sharpness Reset
    private void SharpnessReset_Click(object sender, RoutedEventArgs e)
    {
      if (CameraData.videoSource != null)
      {
        // Uses sharpnessDefault, which is 800 for pid 0007 because initSharpness overrides it.
        Sharpnessslider.Value = sharpnessDefault;
        CameraData.videoSource.SetVideoProperty(VideoProcAmpProperty.Sharpness, sharpnessDefault, VideoProcAmpFlags.Auto);
      }
    }
    #endregion

    //More
    private void MoreBtn_Click(object sender, RoutedEventArgs e)
    {
      // Only shows the extra settings region; it does not change any camera property.
      MoreSettingRegion.Visibility = Visibility.Visible;
    }

    //Close
    private void Button_Click(object sender, RoutedEventArgs e)
    {
      // Hides the extra settings region again.
      MoreSettingRegion.Visibility = Visibility.Collapsed;
    }

    #region Hue
    //Hue Add
    private void HueAdd_Click(object sender, RoutedEventArgs e)
    {
      // Same step-and-clamp logic as GainAdd_Click, for hue.
      int hueNewValue = (int)Hueslider.Value;
      if (hueNewValue < (int)Hueslider.Maximum)
      {
        hueNewValue = hueNewValue + (int)Hueslider.TickFrequency;
        if (hueNewValue > (int)Hueslider.Maximum)
        {
          hueNewValue = (int)Hueslider.Maximum;
        }
        Hueslider.Value = hueNewValue;
      }
    }

    //Hue Reduce
    private void HueReduce_Click(object sender, RoutedEventArgs e)
    {
      // Same step-and-clamp logic as GainReduce_Click, for hue.
      int hueNewValue = (int)Hueslider.Value;
      if (hueNewValue > (int)Hueslider.Minimum)
      {
        hueNewValue = hueNewValue - (int)Hueslider.TickFrequency;
        if (hueNewValue < (int)Hueslider.Minimum)
        {
          hueNewValue = (int)Hueslider.Minimum;
        }
        Hueslider.Value = hueNewValue;
      }
    }

    //Hue Slider
    private void Hueslider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
      if (CameraData.videoSource != null)
      {
        CameraData.videoSource.SetVideoProperty(VideoProcAmpProperty.Hue, (int)Hueslider.Value, VideoProcAmpFlags.Manual);
      }
    }

    //Reset
    private void HueReset_Click(object sender, RoutedEventArgs e)
    {
      if (CameraData.videoSource != null)
      {
        // Slider first, Auto write second, as in the other Reset handlers.
        Hueslider.Value = hueDefault;
        CameraData.videoSource.SetVideoProperty(VideoProcAmpProperty.Hue, hueDefault, VideoProcAmpFlags.Auto);
      }
    }
    #endregion

    #region Gamma
    //Gamma Add
    private void GammaAdd_Click(object sender, RoutedEventArgs e)
    {
      // Same step-and-clamp logic as GainAdd_Click, for gamma. With the fixed range for vid 342e /
      // pid 0008, the value stays between 100 and 300.
      int gammasliderNewValue = (int)Gammaslider.Value;
      if (gammasliderNewValue < (int)Gammaslider.Maximum)
      {
        gammasliderNewValue = gammasliderNewValue + (int)Gammaslider.TickFrequency;
        if (gammasliderNewValue > (int)Gammaslider.Maximum)
        {
          gammasliderNewValue = (int)Gammaslider.Maximum;
        }
        Gammaslider.Value = gammasliderNewValue;
      }
    }

    //Gamma Reduce
    private void GammaReduce_Click(object sender, RoutedEventArgs e)
    {
      // Same step-and-clamp logic as GainReduce_Click, for gamma.
      int gammasliderNewValue = (int)Gammaslider.Value;
      if (gammasliderNewValue > (int)Gammaslider.Minimum)
      {
        gammasliderNewValue = gammasliderNewValue - (int)Gammaslider.TickFrequency;
        if (gammasliderNewValue < (int)Gammaslider.Minimum)
        {
          gammasliderNewValue = (int)Gammaslider.Minimum;
        }
        Gammaslider.Value = gammasliderNewValue;
      }
    }

    //Gamma Slider
    private void Gammaslider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
      if (CameraData.videoSource != null)
      {
        CameraData.videoSource.SetVideoProperty(VideoProcAmpProperty.Gamma, (int)Gammaslider.Value, VideoProcAmpFlags.Manual);
      }
    }

    //Gamma Reset
    private void GammaReset_Click(object sender, RoutedEventArgs e)
    {
      if (CameraData.videoSource != null)
      {
        // Slider first, Auto write second, as in the other Reset handlers.
        Gammaslider.Value = gammaDefault;
        CameraData.videoSource.SetVideoProperty(VideoProcAmpProperty.Gamma, gammaDefault, VideoProcAmpFlags.Auto);
      }
    }
    #endregion

    //Anti-flicker
    private void Powerline_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // The index is read before the null check. When nothing is selected, the index is -1, so the
      // value written below would be 0.
      int newValue = Powerline.SelectedIndex;
      if (CameraData.videoSource != null)
      {
        // Reverses the mapping in initPowerline: index 0 is written as 1 and index 1 as 2, always
        // with the Manual flag.
        CameraData.videoSource.SetVideoProperty(VideoProcAmpProperty.PowerLineFrequency, (newValue + 1), VideoProcAmpFlags.Manual);
      }
    }

    /// <summary>
    /// Resets nothing itself. It only reveals the confirmation panel on the enclosing IndexView,
    /// and does nothing when that ancestor cannot be found.
    /// </summary>
    private void SettingTab_ResetAllBtn_Click(object sender, RoutedEventArgs e)
    {
      IndexView IndexViewParent = CameraData.FindParent<IndexView>(this);
      if (IndexViewParent != null)
      {
        IndexViewParent.resetAllConfirm.Visibility = Visibility.Visible;
      }
    }

    /// <summary>
    /// Captures what the controls show, not what the camera reports, with slider values truncated
    /// to int. Powerline is kept as the combo box index (0, 1 or -1), which is the form
    /// applySetting expects.
    /// </summary>
    public Profile getCurrentSetting()
    {
      Profile p = new Profile();
      p.Brightness = (int)Brightnessslider.Value;
      p.Contrast = (int)Contrastslider.Value;
      p.Gain = (int)Gainslider.Value;
      p.Gamma = (int)Gammaslider.Value;
      p.Hue = (int)Hueslider.Value;
      p.Saturation = (int)Saturationslider.Value;
      p.Sharpness = (int)Sharpnessslider.Value;
      p.Powerline = Powerline.SelectedIndex;

      return p;
    }

    public void applySetting(Profile p)
    {
      // Does nothing without a profile or a video source. Each value goes through its slider, so
      // each accepted value reaches the camera through the slider's ValueChanged handler.
      if(p != null && CameraData.videoSource!=null)
      {
        //Brightness
        if(p.Brightness>=Brightnessslider.Minimum && p.Brightness <= Brightnessslider.Maximum)
        {
          // The bounds are the slider's current Minimum and Maximum. A profile saved from a camera
          // with a wider range may therefore have some values skipped, and those sliders keep
          // their present position.
          Brightnessslider.Value = p.Brightness;
        }

        //Contrast
        if (p.Contrast >= Contrastslider.Minimum && p.Contrast <= Contrastslider.Maximum)
        {
          Contrastslider.Value = p.Contrast;
        }

        //Sharpness
        if (p.Sharpness >= Sharpnessslider.Minimum && p.Sharpness <= Sharpnessslider.Maximum)
        {
          Sharpnessslider.Value = p.Sharpness;
        }

        //Hue
        Hueslider.Value = hueDefault;
        // The Hue default goes through the slider before the profile value. This leaves a known
        // hue when p.Hue is out of range, and the camera always holds what the slider shows.
        if (p.Hue >= Hueslider.Minimum && p.Hue <= Hueslider.Maximum)
        {
          Hueslider.Value = p.Hue;
        }

        //Saturation
        if (p.Saturation >= Saturationslider.Minimum && p.Saturation <= Saturationslider.Maximum)
        {
          Saturationslider.Value = p.Saturation;
        }

        //Gamma
        if (p.Gamma >= Gammaslider.Minimum && p.Gamma <= Gammaslider.Maximum)
        {
          Gammaslider.Value = p.Gamma;
        }

        //Gain
        if (p.Gain >= Gainslider.Minimum && p.Gain <= Gainslider.Maximum)
        {
          // When initGain failed, Gainslider keeps its XAML range, so this check is made against
          // that range.
          Gainslider.Value = p.Gain;
        }

        //Powerline
        if (p.Powerline == 0 || p.Powerline == 1)
        {
          // Only index 0 or 1 is applied. A stored -1, or any other number, leaves the current
          // anti-flicker choice in place.
          Powerline.SelectedIndex = p.Powerline;
        }
      }
    }
  }
}
