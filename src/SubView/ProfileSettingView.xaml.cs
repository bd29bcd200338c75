/*
 * Lets the user save, apply and delete camera setting profiles, which are kept as one XML list in
 * the roaming application data folder. The constructor loads or creates that file into
 * allProfiles. updateCurrent narrows it to curProfiles, the profiles whose Device equals
 * CameraData.currentDevice, and updateList shows them in the combo box and the delete list. Saving
 * takes the live settings from the enclosing IndexView, and every add or delete rewrites the whole
 * file through saveProfiles. Applying hands the chosen profile back to IndexView after a
 * confirmation dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Threading;
using System.Threading;
using Camera_Control.ViewModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Camera_Control.View.SubView
{
    /// <summary>
    /// Interaction logic for ProfileSettingView.xaml
    /// </summary>
    
    
    public partial class ProfileSettingView : UserControl
    {
        /// <summary>
        /// Every profile read from or written to the file, across all devices.
        /// </summary>
        private List<Profile> allProfiles;
        /// <summary>
        /// The current device's subset of allProfiles, kept in the same order as the combo box
        /// entries, so a combo index is also an index here.
        /// </summary>
        private List<Profile> curProfiles;
        /// <summary>
        /// Cleared by updateList while the lists are rebuilt; profileList_DropDownClosed opens the
        /// apply dialog only while this is true.
        /// </summary>
        private bool canApply = true;
        public ProfileSettingView()
        {
            
            InitializeComponent();
            SetLanguageDictionary();
            // Handlers for the child dialogs' buttons are attached here so they can reach this
            // view's profile lists.
            addView.buttonOK.Click += new RoutedEventHandler(ButtonOK_Click);
            addView.nameText.TextChanged += new TextChangedEventHandler(nameText_TextChanged);
            deleteView.buttonDelete.Click += new RoutedEventHandler(DeleteConfirm_Click);
            curProfiles = new List<Profile>();
            // The folder is created first because File.Create below fails when the directory is
            // missing.
            var folderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "//Velvovia//Camera Control";
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
            var path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "//Velvovia//Camera Control//CameraControlProfiles.xml";
            if (File.Exists(path))
            {
                XmlSerializer mySerializer = new XmlSerializer(typeof(List<Profile>));
                StreamReader myStream = new StreamReader(path);
                try
                {
                    // XmlSerializer reports malformed XML by throwing InvalidOperationException.
                    allProfiles = (List<Profile>)mySerializer.Deserialize(myStream);
                }
                catch (InvalidOperationException)
                {
                    // An empty or corrupt file, e.g. after an interrupted save, holds no profiles.
                    allProfiles = new List<Profile>();
                }
                // The reader is closed before any rewrite of the same path, so File.Create does
                // not meet an open handle.
                myStream.Close();

                // A file whose only entry is a profile named "Default" with no Device has that
                // entry removed and is written back as an empty list.
                if (allProfiles.Count == 1)
                {
                    Profile profile = allProfiles[0];
                    if (profile.Name == "Default" && profile.Device == null)
                    {
                        allProfiles.Remove(profile);
                        XmlSerializer serializer = new XmlSerializer(typeof(List<Profile>));
                        FileStream fs = File.Create(path);
                        serializer.Serialize(fs, allProfiles);
                        fs.Close();
                    }
                }
                // Only this branch filters by device; on a first run curProfiles stays the empty
                // list created above.
                updateCurrent();
            }
            else
            {
                // On a first run an empty list is written, so later loads find a valid file.
                allProfiles = new List<Profile>();
                XmlSerializer serializer = new XmlSerializer(typeof(List<Profile>));
                FileStream fs = File.Create(path);
                serializer.Serialize(fs, allProfiles);
                fs.Close();
            }
            updateList();

            // The lookup runs after SetLanguageDictionary has merged the strings, so the chosen
            // language is used; a missing key gives null text.
            string delete = TryFindResource("deleteMsg") as string;
            
            deleteConfirm.DialogText.Text = delete;
            deleteConfirm.buttonOK.Click += new RoutedEventHandler(DeleteSelected_Click);

            string apply = TryFindResource("applyMsg") as string;
            applyConfirm.DialogText.Text = apply;
            applyConfirm.buttonOK.Click += new RoutedEventHandler(Apply_Click);


        }

        /// <summary>
        /// Merges the string resources for the thread's culture into this control. German uses the
        /// de file, and every other language, for example "fr", falls back to English.
        /// </summary>
        private void SetLanguageDictionary()
        {
            ResourceDictionary dict = new ResourceDictionary();
            switch (System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName)
            {
                case "en":
                    dict.Source = new Uri("/VELVOVIA Camera Control;component/Resources/StringResources.en.xaml", UriKind.Relative);
                    break;
                case "de":
                    dict.Source = new Uri("/VELVOVIA Camera Control;component/Resources/StringResources.de.xaml", UriKind.Relative);
                    break;
                default:
                    dict.Source = new Uri("/VELVOVIA Camera Control;component/Resources/StringResources.en.xaml", UriKind.Relative);
                    break;
            }
            this.Resources.MergedDictionaries.Add(dict);
        }

        /// <summary>
        /// Validates the name typed in the add dialog. An empty name shows the nameEmpty warning,
        /// and a name equal to one in curProfiles shows nameExist; either one disables OK. The
        /// duplicate check runs last, so its warning wins. Only the current device's profiles are
        /// compared, so a name already used for another device is accepted.
        /// </summary>
        private void nameText_TextChanged(object sender, TextChangedEventArgs e)
        {
            addView.Warning.Visibility = Visibility.Hidden;
            addView.buttonOK.IsEnabled = true;
            if (addView.nameText.Text == "")
            {
                string nameEmpty = TryFindResource("nameEmpty") as string;
                addView.Warning.Text = nameEmpty;
                addView.Warning.Visibility = Visibility.Visible;
                addView.buttonOK.IsEnabled = false;
            }
            else
            {
                addView.Warning.Visibility = Visibility.Hidden;
                addView.buttonOK.IsEnabled = true;
            }
            // The comparison is exact and case-sensitive, so "Day" and "day" count as different
            // names.
            for (int i = 0; i < curProfiles.Count; i++)
            {
                if (addView.nameText.Text == curProfiles[i].Name)
                {
                    string nameExist = TryFindResource("nameExist") as string;
                    addView.Warning.Text = nameExist;
                    addView.Warning.Visibility = Visibility.Visible;
                    addView.buttonOK.IsEnabled = false;
                    break;
                }
            }
        }

        /// <summary>
        /// Rebuilds curProfiles by comparing each profile's Device string with
        /// CameraData.currentDevice, then refreshes both displayed lists.
        /// </summary>
        public void updateCurrent()
        {
            curProfiles = null;
            curProfiles = new List<Profile>();
            for (int i = 0; i < allProfiles.Count; i++)
            {
                if (allProfiles[i].Device == CameraData.currentDevice)
                {
                    curProfiles.Add(allProfiles[i]);
                }
            }
            updateList();
        }

        // user choose saved profiles
        private void updateList()
        {
            // Combo entries are added in curProfiles order, and Apply_Click relies on this to map
            // SelectedIndex back to a profile.
            canApply = false;
            profileList.Items.Clear();
            for (int i = 0; i < curProfiles.Count; i++)
            {
                profileList.Items.Add(curProfiles[i].Name);
            }
            // A plain List raises no change notifications, so the source is detached and
            // reattached to make the delete list read it again.
            deleteView.Items.ItemsSource = null;
            deleteView.Items.ItemsSource = curProfiles;
            canApply = true;
        }

        // save profile
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // Without an enclosing IndexView nothing is added or saved, but the dialog still
            // closes.
            IndexView parent = CameraData.FindParent<IndexView>(this);
            if (parent != null)
            {
                Profile profile = parent.getCurrentSetting();
                // nameText_TextChanged keeps OK disabled for empty or duplicate names, so the name
                // is known to be valid here.
                profile.Name = addView.nameText.Text;

                // The profile is added to both lists, so it shows without filtering again, and
                // then the file is rewritten.
                allProfiles.Add(profile);
                curProfiles.Add(profile);
                saveProfiles();

            }
            updateList();
            addView.Visibility = Visibility.Hidden;
        }

        // delete profile
        private void DeleteConfirm_Click(object sender, RoutedEventArgs e)
        {
            // Deletion asks for a second confirmation; the removal itself happens in
            // DeleteSelected_Click.
            deleteConfirm.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Removes every profile ticked in the delete list from both lists, saves, and hides both
        /// dialogs.
        /// </summary>
        private void DeleteSelected_Click(object sender, RoutedEventArgs e)
        {
            int count = deleteView.Items.Items.Count;
            for (var i = 0; i < count; i++)
            {
                Profile p = deleteView.Items.Items[i] as Profile;
                if (p.isSelected)
                {
                    allProfiles.Remove(p);
                    curProfiles.Remove(p);
                    // After a removal, count and i both step back, so the loop reads the same
                    // index again and stops one item sooner. For example, ticking the first of 3
                    // items leaves i at 0 and count at 2 for the next pass.
                    count--;
                    i--;
                }
            }
            saveProfiles();
            updateList();
            deleteConfirm.Visibility = Visibility.Hidden;
            deleteView.Visibility = Visibility.Hidden;
        }


        // apply profile
        private void Apply_Click(object sender, RoutedEventArgs e)
        {
          
            // SelectedIndex is -1 when nothing is chosen. Otherwise it indexes curProfiles
            // directly, because updateList filled the combo box in the same order.
            if (profileList.SelectedIndex >= 0)
            {
                Profile curProfile = curProfiles[profileList.SelectedIndex];
                IndexView parent = CameraData.FindParent<IndexView>(this);
                if (parent != null)
                {
                    parent.applySetting(curProfile);
                }
            }
            // The confirmation is hidden whether or not a profile was applied.
            applyConfirm.Visibility = Visibility.Hidden;
        }


        // save profiles to file
        public void saveProfiles()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(List<Profile>));
            var path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "//Velvovia//Camera Control//CameraControlProfiles.xml";
            // The file is truncated to zero length first because File.OpenWrite keeps existing
            // bytes. Without this, a shorter new list would leave the tail of the previous XML
            // after it.
            FileStream fs1 = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
            fs1.Seek(0, SeekOrigin.Begin);
            fs1.SetLength(0);
            fs1.Close();
            FileStream fs = File.OpenWrite(path);
            serializer.Serialize(fs, allProfiles);
            fs.Close();
        }
        
        // button controlling
        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            // Resetting the text raises TextChanged when a name was present, which shows the
            // empty-name warning and disables OK until a name is typed.
            addView.nameText.Text = "";
            addView.Visibility = Visibility.Visible;
        }

        private void buttonDelete_Click(object sender, RoutedEventArgs e)
        {
            deleteView.Visibility = Visibility.Visible;
        }

        // profile chosen
        private void profileList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void profileList_DropDownClosed(object sender, EventArgs e)
        {
            // Closing the dropdown with an entry chosen asks before applying it; nothing happens
            // while canApply is false.
            if (canApply)
            {
                if (profileList.SelectedIndex >= 0)
                {
                    applyConfirm.Visibility = Visibility.Visible;
                }
            }
        }


    }

    /// <summary>
    /// One saved camera configuration: the device it belongs to, its name, and a value for each
    /// camera control. XmlSerializer writes the public fields, so their names become the element
    /// names in the profile file.
    /// </summary>
    public class Profile : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public string Device;
        public string Name;

        public int Brightness;
        public int Contrast;
        public int Hue;
        public int Saturation;
        public int Sharpness;
        public int Gamma;
        public int Gain;
        public int WhiteBalance;
        public bool WhiteBalanceAuto;
        public int Exposure;
        public bool ExposureAuto;
        public int Focus;
        public bool FocusAuto;
        public int Zoom;
        public int Pan;
        public int Tilt;
        public int Powerline;

        /// <summary>
        /// Reads and writes Name under another name; unlike isSelected, setting it raises no change
        /// notification.
        /// </summary>
        public string Property1
        {
            get
            {
                return this.Name;
            }
            set
            {
                if (this.Name != value)
                {
                    this.Name = value;
                }
            }
        }

        private bool _isSelected = false;
        /// <summary>
        /// The ticked state from the delete list, which DeleteSelected_Click reads. The setter
        /// notifies bindings every time it is set, even when the value is unchanged.
        /// </summary>
        public bool isSelected
        {
            get { return this._isSelected; }
            set
            {
                this._isSelected = value;
                this.RaisePropertyChanged("isSelected");
                this.NotifyPropertyChanged("isSelected");
            }
        }
        /// <summary>
        /// CallerMemberName fills in the calling member's name when no argument is passed.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName]string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public void RaisePropertyChanged([CallerMemberName] string propName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }


    }
}
