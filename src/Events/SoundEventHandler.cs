/*
 * Holds sound request data (path, parent object, delay, 3D flag, volume) and a router listener
 * that forwards each request it receives, unchanged, to Game.MusicPlayer.PlaySound.
 */
using Fenratro.Resource;
using System;
using UnityEngine;

namespace Fenratro.Events
{
    public class SoundEventArgs : EventArgs
    {
        public string SoundPath { get; set; }
        public GameObject Parent { get; set; }
        public float Delay { get; set; }
        public bool Is3D { get; set; }

        public float SoundVolume { get; set; }
    }


    public class SoundEventHandler : GlobalEventHandler<SoundEventArgs>
    {
        private IResourceProvider resource;

        public SoundEventHandler(EventRouter router, IResourceProvider resource) : base(router)
        {
            this.resource = resource;
        }

        public override void OnEvent(SoundEventArgs e)
        {
            Game.MusicPlayer.PlaySound(e);
        }
    }
}
