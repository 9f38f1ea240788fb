/*
 * Moves a pet that trails the player. Awake caches the player and installs a follow state. Update
 * hands each frame to whichever ICompanionState is in petState. SetPositionOnAwake places the pet
 * at x = -8, on yGround unless it flies, and starts a loop that keeps retargeting currentSpeed,
 * which the follow state reads to scale movement.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace Gameplay
{
    public class CompanionController : MonoBehaviour
    {
        public bool isFlyingPet;
        public float speed;
        public float offsetSpeed;
        public float yGround;
        /// <summary>
        /// The speed actually used for movement, varied over time by ChangeSpeed.
        /// </summary>
        [HideInInspector] public float currentSpeed;
        public Vector2 offsetWayPoint;
        [HideInInspector] public Vector3 moveDirection;

        public ICompanionState petState;
        public CompanionFollowState followState;

        [HideInInspector] public PlayerMovement playerMovement;
        [HideInInspector] public Transform playerTrans;
        [HideInInspector] public Transform trans;
    
        // Awake is called when the script instance is being loaded
        void Awake()
        {
            trans = transform;
            followState = new CompanionFollowState(this);
            playerMovement = ComponentCacher.Instance.PlayerMovement;
            playerTrans = ComponentCacher.PlayerTrans;
            petState = followState;
            currentSpeed = speed;
        
        }


        // Update is called once per frame
        void Update()
        {
            petState.Update();
        }

        #region Handle GameState
        void OnDestroy()
        {
        }

        private void GameStateCallback(GameState state)
        {
            switch (state)
            {
                case GameState.START:
                    // Companions are reset only while the player is still near the start, below x
                    // = 10.
                    if (playerMovement.trans.position.x < 10.0f)
                    {
                        if (isFlyingPet)
                        {
                            trans.position = new Vector3(-8, 0, 0);
                        }
                        else
                        {
                            trans.position = new Vector3(-8, yGround, 0);
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion

        public void SetPositionOnAwake()
        {
            // Each call starts another independent speed loop.
            StartCoroutine(ChangeSpeed());
            if (isFlyingPet)
            {
                trans.position = new Vector3(-8, 0, 0);
            }
            else
            {
                trans.position = new Vector3(-8, yGround, 0);
            }
        
        }
    
        /// <summary>
        /// Change the speed of companion in random value
        /// </summary>
        private IEnumerator ChangeSpeed()
        {
            currentSpeed = speed;
            // The loop has no exit. It ends only when Unity stops the coroutine, for example when
            // the object is disabled or destroyed.
            while (true)
            {
                // Tweens toward a new random target every 2 s, over 2 s, so each tween ends as the
                // next begins. With speed 4 and offsetSpeed 1, targets fall between 4 and 5.
                DOTween.To(() => currentSpeed, x => currentSpeed = x, speed + Random.Range(0f, offsetSpeed), 2f);
                yield return new WaitForSeconds(2f);
            }
        }
    }
}
