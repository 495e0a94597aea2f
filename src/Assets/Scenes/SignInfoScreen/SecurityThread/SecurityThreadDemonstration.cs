using Assets.Scripts.Db;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scenes.SignInfoScreen.SecurityThread
{
    public class SecurityThreadDemonstration : MonoBehaviour
    {
        public BanknoteTransformer BanknoteTransformer;
        public SignShowType SignShowType;
        public SignResource Set1SignResource;
        public SignResource Set2SignResource;
        public RawImage BgRawImage;
        public RawImage MaskRawImage;
        public RawImage Set1RawImage;
        public RawImage Set2RawImage;
        public RawImage Set3RawImage;
    }
}
