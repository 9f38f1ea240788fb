/*
 * Runs a swipe-attack phase. SubscribeEvent resets the hit counter, shows the counter text and the
 * trail, hooks the EasyTouch swipe events and plays a demo-hand animation. While hooked, each
 * swipe moves the trail to the finger. Each trail hit raises the counter, animates the text and
 * shakes the camera. UnsubscribeEvent stops trail movement and, two seconds later, hides the UI
 * and passes the final count to the multi-kill bonus.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Gameplay
{
    public class SwipeAttack : MonoBehaviour
    {
        public TrailSwipeAttack trail;
        public Text swipeText;
        private Vector3 fingerPosition;
        public Transform demoHand;
        
        public MultiKillCounter multiKillCounter;

        private int hitCounter;

        private Tweener comboHitTweener;

        private void Awake()
        {
            // Hits reach Hit through the trail's onHit event, which fires on the trail's trigger
            // contacts.
            trail.onHit.AddListener(Hit);
        }

        private void OnDestroy()
        {
            EasyTouch.On_SwipeStart -= On_SwipeStart;
            EasyTouch.On_Swipe -= On_Swipe;
        }

        public void SubscribeEvent()
        {
            hitCounter = 0;
            swipeText.text = hitCounter.ToString();
            swipeText.gameObject.SetActive(true);
            trail.SetActive(true);
            EasyTouch.On_SwipeStart += On_SwipeStart;
            EasyTouch.On_Swipe += On_Swipe;
            ShowSwipeDemo();
        }

        private void ShowSwipeDemo()
        {
            demoHand.position = new Vector3(ComponentCacher.CameraTrans.position.x + 1,0, demoHand.localPosition.z);
            demoHand.gameObject.SetActive(true);
            // The hand glides from 1 to 5 units right of the camera over 1 s, then hides 1 s
            // later.
            demoHand.DOMove(new Vector3(ComponentCacher.CameraTrans.position.x + 5, 2, demoHand.localPosition.z),1).OnComplete(()=>Invoke("DeactiveDemoHand",1));
        }

        void DeactiveDemoHand()
        {
            demoHand.gameObject.SetActive(false);
        }

        public void UnsubscribeEvent()
        {
            EasyTouch.On_Swipe -= On_Swipe;
            Invoke("BonusPointOnFinishCombo", 2);
        }

        void BonusPointOnFinishCombo()
        {
            swipeText.gameObject.SetActive(false);
            trail.SetActive(false);
            multiKillCounter.BonusOnCombo(hitCounter);
        }

        private void On_SwipeStart(Gesture gesture)
        {
            // Unhooks itself on the first swipe start, so it runs only once per subscription.
            EasyTouch.On_SwipeStart -= On_SwipeStart;
        }

        private void On_Swipe(Gesture gesture)
        {
            // Converts the touch into a world point at depth 5 from the camera, which the trail
            // then follows.
            fingerPosition = gesture.GetTouchToWorldPoint(5);
            trail.MoveToPos(fingerPosition);
        }

        private void On_SwipeEnd(Gesture gesture)
        {
            hitCounter = 0;
            swipeText.text = hitCounter.ToString();
        }

        public void Hit()
        {
            hitCounter++;
            swipeText.text = hitCounter.ToString();
            DoComboTextEffect();
            ComponentCacher.Instance.CamFollow.ShakeOnSwipeParty();
        }

        private void DoComboTextEffect()
        {
            // Kills the previous tween and resets the alpha to 0, so the fade restarts from
            // transparent.
            if (comboHitTweener != null)
            {
                comboHitTweener.Kill(false);
                Color fadeColor = swipeText.color;
                swipeText.color = new Color(fadeColor.r,fadeColor.g,fadeColor.b,0);
            }
            comboHitTweener = swipeText.DOFade(1, 0.1f);

            // The font jumps to 300 and shrinks to 200 over 0.2 s. This size tween replaces the
            // stored fade tween, so only the size tween is killed on the next hit.
            swipeText.fontSize = 300;
            comboHitTweener = DOTween.To(() => swipeText.fontSize, x => swipeText.fontSize = x, 200, 0.2f);
        }

        
    }
}
