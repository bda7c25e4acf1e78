/*
 * Data holders for the registration screen: one character's gender, names, portraits, six head
 * sprites, attributes and trait info, plus an upgradable property paired with a value.
 */
namespace Fenratro.UI
{
    using Data;
    using UnityEngine;

    public class RegistrationInfo
    {
        public Gender Gender;
        public string Protrait;
        public string SurName;
        public string Name;

        public Sprite HalfProtrait;

        public Sprite[] HeadSprites = new Sprite[6];
        public FourAttributesInfo FourAttributes;

        public TraitUIInfo traitInfo;
    }

    public class RandomFourAttributes
    {
        public CharacterUpgradableProperty Property;
        public int Value;
    }
}
