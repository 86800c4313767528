/*
 * Plays a short pop-up for a card action and then destroys itself. setInit picks the text sprite,
 * scales the whole object to 0.8 and schedules DestroyMy with a 1000 delay. startHu runs a longer
 * grow-and-fade sequence that ends in DestroyMy.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using garnotix.units;
namespace com.spring.paohuzi.effect
{
    public class EatCardEffect : MonoBehaviour
    {
        public Transform effect;
        public UISprite textSprite;
        public void setInit(byte type) {
            // The type byte becomes part of the sprite name: type 2 selects effect_2.
            textSprite.spriteName = "effect_"+type;

            HOTween.To(transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(0.8f, 0.8f, 1)).OnComplete(() => { return; }));
            GlobalManager.setTimeout(DestroyMy,1000);
        }

        public void startHu(){
            HOTween.To(effect,0.5f,new TweenParms().Prop("localScale",new Vector3(3,3,1)).OnComplete(()=>{
				HOTween.To(effect,0.5f,new TweenParms().Prop("localScale",new Vector3(1.5f,1.5f,1)));
            }));

			HOTween.To(textSprite.transform,1,new TweenParms().Prop("localScale",new Vector3(3,2.5f,1)).OnComplete(()=>{
				HOTween.To(textSprite,0.5f,new TweenParms().Prop("color",new Color(1, 1, 1, 0)).OnComplete(()=>{
                    DestroyMy();
				}));
			}));

        }

        private void DestroyMy() {
            // Cancels the pending timeout, so whichever path calls this first leaves no second
            // call scheduled.
            GlobalManager.removeTimeout(DestroyMy);
            Destroy(gameObject);
        }

        void OndOnDisable()
        {
            DestroyMy();
        }
    }
}
