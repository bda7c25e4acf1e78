/*
 * Portrait form that creates its own CtrlProtrait in Awake and shows a character's HP in its first
 * text slot.
 */
using Fenratro.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class UIProtrait : UIForm,IView
    {
        public Text[] value;

        public IController Controller { get; set; }

        protected override void Awake()
        {
            base.Awake();
            Controller = new CtrlProtrait(this);
        }

        public override void Show()
        {
            base.Show();
        }

        public void UpdateView(object sender, string name)
        {
            // The name argument is ignored; sender must be the CharacterInfoData to show.
            CharacterInfoData data = sender as CharacterInfoData;
            UpdateView(data);
        }
        public  void UpdateView(CharacterInfoData model)
        {
            value[0].text = "體力 : " + model.Property[CharacterProperty.HP];
        }
    }
}
