/*
 * Controls a pooled enemy. It resets its dead and attack flags on enable and attacks at most once
 * per activation. When it runs out of health it grants a bonus, spawns blood and plays a death
 * animation chosen by the player's blade number. It deactivates when it falls behind the camera or
 * the player enters a portal, and announces each death through a static event.
 */
using Common.Pooling;
using Gameplay.Character;
using UnityEngine;
using UnityEngine.Events;

namespace Gameplay
{
    public class EnemyController : Gameplay.Character.Character
    {
        private bool dead;
	    private BonusStuffGameplay bonusStuff;
	    
	    [SerializeField] private Animator anim;
	    private Transform trans;
        private StuffGenerator stuffGenerator;
        public UnityEvent[] initedEvent;

        public GameObject bloodEffect;
	    public GameObject hardBloodEffect;
	    [SerializeField] private ObjectPoolItem bloodItem;
	    [SerializeField] private ObjectPoolItem hardBloodItem;
	    
	    private const float offsetX = 10.0f;
	    
	    private bool canAttack = true;
	    // Awake is called when the script instance is being loaded
	    protected override void Awake () {
	        base.Awake();
		    // Kept across scene loads.
		    DontDestroyOnLoad(gameObject);
		    bonusStuff = GetComponent<BonusStuffGameplay>();
		    // Off-screen checks use the body pivot, not this object's root transform.
		    trans = body.BodyPivot;
		}

        protected override void OnEnable()
        {
            base.OnEnable();
            dead = false;
	        // Enabling again resets these flags, so a reused instance can attack and die anew.
	        canAttack = true;
        }

        // Update is called once per frame
        private void Update ()
	    {
		    DeActiveOnPassScreen();
        }

	    /// <summary>
	    /// Deactive if passthe screen
	    /// </summary>
	    private void DeActiveOnPassScreen()
	    {
		    if (trans.position.x < ComponentCacher.CameraTrans.position.x - offsetX)
		    {
			    gameObject.SetActive(false);
		    }
	    }

	    protected override void OnGameStateChanged(GameState state)
	    {
		    base.OnGameStateChanged(state);
		    switch (state)
		    {
			    case GameState.COMEINPORTAL:
				    gameObject.SetActive(false);
				    break;
				default: 
					break;
		    }
            
	    }

	    public void Attack()
	    {
		    // One attack per activation; only OnEnable sets canAttack back to true.
		    if (canAttack)
		    {
			    anim.SetTrigger(HashAnim.atkHashAnim);
			    canAttack = false;
		    }
	    }

	    public void Die()
	    {
		    if(dead)
			    return;
		    // Blade numbers other than 1 to 3 play no death trigger, but the enemy is still marked
		    // dead and the event still fires.
		    switch ( StickmanController.BladeNumber )
		    {
			    case 1:
				    anim.SetTrigger(HashAnim.die1HashAnim);
				    break;
			    case 2:
				    anim.SetTrigger(HashAnim.die2HashAnim);
				    break;
			    case 3:
				    anim.SetTrigger(HashAnim.die3HashAnim);
				    break;
				default: 
					break;
		    }

		    dead = true;
		    canAttack = false;
		    if (enemyKilled != null)
		    {
			    enemyKilled();
		    }
		    SoundManager.Instance.MakeSFXEnemySound(1);
		    SoundManager.Vibrate();
	    }

	    public delegate void EnemyKilled();

	    public static event EnemyKilled enemyKilled;
	    
	    public void MakeBloodEffect()
	    {
		    // Strike hits draw from the hard blood pool item instead of the normal one.
		    GameObject bloodObj = ObjectPooler.Instance.GetPooledObject(StickmanController.isStrikeHit ? hardBloodItem : bloodItem);
            if (bloodObj != null)
            {
                bloodObj.transform.position = body.BodyCenter.position;
                bloodObj.SetActive(true);
            }
	    }

	    protected override void OnRunOutOfHealth()
	    {
		    // Order matters: bonus text first, then blood at the body center, then Die.
		    bonusStuff.BonusNShowTextMesh();
		    MakeBloodEffect();
		    Die();
	    }
    }
}
