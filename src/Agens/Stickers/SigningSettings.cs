using System;
using UnityEngine;
#if UNITY_IPHONE
using UnityEditor;
using UnityEditor.Callbacks;
#endif

namespace Agens.Stickers
{
    [Serializable]
    public class SigningSettings
    {
        public bool AutomaticSigning;
        public string ProvisioningProfile;
        public string ProvisioningProfileSpecifier;
    }
}
