/*
 * Describes a map as a tab-delimited record. It holds a name, scene and place identifiers, the
 * player's default position and rotation, the music to play, and a maximum battle distance. The
 * vector columns go through Vector3Converter. Every setter skips both the assignment and the
 * OnPropertyChanged call when the new value equals the old one.
 */
using System;
using FileHelpers;
using UnityEngine;
namespace Fenratro.Data
{
    [DelimitedRecord("\t")]
    public class Map : Item
    {
        /// <summary>
        /// The string fields start as null and the vectors as Vector3.zero. An unparsed Map
        /// therefore has no name, and its default position is the origin.
        /// </summary>
        private string m_Name;
        private string m_Scenes;
        private string m_Place;
        private Vector3 m_DefaultPosition;
        private Vector3 m_DefaultRotation;
        private string m_Music;
        private float m_BattleDis;

        [FieldOrder(10)]
        [DisplayName("名稱")]
        public string Name
        {
            get => this.m_Name;
            set
            {
                if (string.Equals(this.m_Name, value, StringComparison.InvariantCulture)) return;
                this.m_Name = value; OnPropertyChanged("Name");
            }
        }
        [FieldOrder(20)]
        [DisplayName("場景編號")]
        public string Scenes
        {
            get => this.m_Scenes;
            set
            {
                if (string.Equals(this.m_Scenes, value, StringComparison.InvariantCulture)) return;
                this.m_Scenes = value; OnPropertyChanged("Scenes");
            }
        }
        [FieldOrder(30)]
        [DisplayName("場所編號")]
        public string Place
        {
            get => this.m_Place;
            set
            {
                if (string.Equals(this.m_Place, value, StringComparison.InvariantCulture)) return;
                this.m_Place = value; OnPropertyChanged("Place");
            }
        }
        [FieldOrder(40)]
        [DisplayName("預設位置(玩家)")]
        [FieldConverter(typeof(Converter.Vector3Converter))]
        public Vector3 DefaultPosition
        {
            get => this.m_DefaultPosition;
            set
            {
                // Unity's Vector3 == compares approximately, so a change smaller than its
                // tolerance is dropped and no notification is raised.
                if (this.m_DefaultPosition == value) return;
                this.m_DefaultPosition = value; OnPropertyChanged("DefaultPosition");
            }
        }
        [FieldOrder(50)]
        [DisplayName("預設旋轉值(玩家)")]
        [FieldConverter(typeof(Converter.Vector3Converter))]
        public Vector3 DefaultRotation
        {
            get => this.m_DefaultRotation;
            set
            {
                if (this.m_DefaultRotation == value) return;
                this.m_DefaultRotation = value; OnPropertyChanged("DefaultRotation");
            }
        }
        [FieldOrder(60)]
        [DisplayName("播放的音樂")]
        public string Music
        {
            get => this.m_Music;
            set
            {
                if (string.Equals(this.m_Music, value, StringComparison.InvariantCulture)) return;
                this.m_Music = value; OnPropertyChanged("Music");
            }
        }
        [FieldOrder(70)]
        [DisplayName("戰鬥最遠距離")]
        public float BattleDis
        {
            get => this.m_BattleDis;
            set
            {
                // This is an exact float comparison. NaN is never equal to itself, so assigning
                // NaN raises a change on every write.
                if (this.m_BattleDis == value) return;
                this.m_BattleDis = value; OnPropertyChanged("BattleDis");
            }
        }
    }
}
