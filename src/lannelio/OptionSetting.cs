/*
 * Loads and saves the audio options, music and sound volume, two mute flags and abc, in a small
 * binary file next to the game data. OptionSetting is a singleton built at type initialization, so
 * the file is read once and the same OptionItem is then shared by every caller. SaveOption writes
 * the fields back in the fixed order the constructor reads them: two floats, then three booleans.
 * On the web player no file is touched and GetOptionItem returns null.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using UnityEngine;

namespace lannelio
{
    [Serializable]
    public class OptionItem : ISerializable
    {
        public float m_fMusicVolume;	// 0.0 ~ 1.0
        public float m_fSoundVolume;	// 0.0 ~ 1.0
        public bool m_bMusicMute;
        public bool m_bSoundMute;

        public bool abc;

        /// <summary>
        /// Key names here must match those written in GetObjectData, or GetValue throws; the file
        /// path in OptionSetting reads and writes fields directly and does not use this pair.
        /// </summary>
        public OptionItem(SerializationInfo info, StreamingContext ctxt)
        {
            //Get the values from info and assign them to the appropriate properties
            m_fMusicVolume = (float)(info.GetValue("MusicVolume", typeof(float)));
            m_fSoundVolume = (float)(info.GetValue("SoundVolume", typeof(float)));
            m_bMusicMute = (bool)(info.GetValue("MusicMute", typeof(bool)));
            m_bSoundMute = (bool)(info.GetValue("SoundMute", typeof(bool)));

            //Get the values from info and assign them to the appropriate properties
            abc = (bool)(info.GetValue("BBB", typeof(bool)));
        }

        /// <summary>
        /// Defaults used when no file exists or reading it fails; abc keeps the bool default of
        /// false.
        /// </summary>
        public OptionItem()
        {
            m_fMusicVolume = 0.5f;
            m_fSoundVolume = 0.5f;
            m_bMusicMute = false;
            m_bSoundMute = false;
        }

        //Implement this method to serialize data. The method is called on serialization.
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            info.AddValue("MusicVolume", m_fMusicVolume);
            info.AddValue("SoundVolume", m_fSoundVolume);
            info.AddValue("MusicMute", m_bMusicMute);
            info.AddValue("SoundMute", m_bSoundMute);

            info.AddValue("BBB", abc);
        }
    }

    public class OptionSetting
    {
        private OptionItem m_optionItem = null;

        //Need to make the constructor private, so no child class can be created
        private OptionSetting()
        {
            // Not Support Web platform
            if (Application.isWebPlayer)
            {
                // Returning here leaves m_optionItem null.
                return;
            }

            string optionfileName; // PC Files
            // In the editor the file sits inside the data folder; in a build it sits one level
            // above it.
            if (Application.isEditor)
            {
                optionfileName = Application.dataPath + "/option.cfg";
            }
            else
            {
                optionfileName = Application.dataPath + "/../option.cfg";
            }

            m_optionItem = new OptionItem();

            if (File.Exists(optionfileName))
            {
                try
                {
                    DebugConsole.Log("Load option setting!");

                    Stream stream = File.Open(optionfileName, FileMode.Open);
                    BinaryReader reader = new BinaryReader(stream);

                    // Values go into a fresh item that replaces the defaults only after all five
                    // reads succeed, so a short or unreadable file leaves the defaults and the
                    // exception is dropped.
                    OptionItem item = new OptionItem();
                    item.m_fMusicVolume = reader.ReadSingle();
                    item.m_fSoundVolume = reader.ReadSingle();
                    item.m_bMusicMute = reader.ReadBoolean();
                    item.m_bSoundMute = reader.ReadBoolean();
                    item.abc = reader.ReadBoolean();
                    m_optionItem = item;
                    stream.Close();
                }
                catch
                {
                    // ignore	
                }
            }
        }

        //The singleton instance
        private static readonly OptionSetting s_instance = new OptionSetting();    //C# guarantees thread safety

        //Accessing the singelton instance
        public static OptionSetting instance
        {
            get { return s_instance; }
        }

        public OptionItem GetOptionItem()
        {
            // Returns the shared item itself, so changes callers make to it are what SaveOption
            // later writes.
            return m_optionItem;
        }

        public void SaveOption()
        {
            if (Application.isWebPlayer)
            {
                return;
            }

            string optionfileName; // PC Files
            if (Application.isEditor)
            {
                optionfileName = Application.dataPath + "/option.cfg";
            }
            else
            {
                optionfileName = Application.dataPath + "/../option.cfg";
            }

            try
            {
                // FileMode.Create overwrites any existing file; the write order must stay
                // identical to the read order in the constructor.
                Stream stream = File.Open(optionfileName, FileMode.Create);
                BinaryWriter writer = new BinaryWriter(stream);

                writer.Write(m_optionItem.m_fMusicVolume);
                writer.Write(m_optionItem.m_fSoundVolume);
                writer.Write(m_optionItem.m_bMusicMute);
                writer.Write(m_optionItem.m_bSoundMute);
                writer.Write(m_optionItem.abc);
                writer.Flush();
                stream.Close();
            }
            catch
            {
                // ignore	
            }
        }
    }
}
