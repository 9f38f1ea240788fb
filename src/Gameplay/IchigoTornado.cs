/*
 * A stack-based player skill. Each trigger spends one stack and launches a tornado from the
 * player's x at ground height; OnSkillRefresh refills the stacks to maxStack. Awake creates a
 * counter text under the skill icon, and the CurrentStack setter keeps it in step, showing the
 * cooldown UI when the last stack is spent. Tornadoes come from a list that reuses inactive ones
 * and grows as needed.
 */
using System.Collections.Generic;
using Gameplay.Projectile;
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay
{
    public class IchigoTornado : CharacterSkill
    {
	    [SerializeField] private GameObject tornadoPrefab;
	    [SerializeField] private Text textStackPrefab;

	    [SerializeField] private int currentStack = 5;
	    private Text textStack;
	    
	    public int CurrentStack
	    {
		    get { return currentStack;} 
		    set
		    {
			    // textStack is created in Awake, so this setter needs Awake to have run.
			    currentStack = value;
			    // With maxStack 5, the fifth launch reaches 0, clears the text and shows the
			    // cooldown UI.
			    if (currentStack == 0)
			    {
				    textStack.text = string.Empty;
				    ShowCooldownUI();
			    }
			    else
			    {
				    textStack.text = currentStack.ToString();    
			    }
			    
		    }
	    }

	    [SerializeField] private int maxStack = 5;
	    private List<Projectile.Projectile> tornadoPool = new List<Projectile.Projectile>();

	    [Header("Rocket")]
	    [SerializeField] private float speedMultiplier = 2f;
	    [SerializeField] private float timeLife = 0.5f;

	    protected override void Awake()
	    {
		    base.Awake();
		    InitTextStack();
		    
	    }

	    private void InitTextStack()
	    {
		    textStack = Instantiate(textStackPrefab);
		    // Assigning parent directly can change the text's scale, so the scale is reset to one
		    // after placing it at (-15, 15).
		    textStack.rectTransform.parent = imageSkill.rectTransform;
		    textStack.rectTransform.anchoredPosition3D = new Vector3(-15, 15, 0);
		    textStack.rectTransform.localScale = Vector3.one;
	    }

	    protected override void OnTriggerSkill()
	    {
		    if (IsAvailable())
		    {
			    CurrentStack--;
			    LaunchTornado(); 
		    }
	    }

	    protected override bool IsAvailable()
	    {
		    // Availability depends only on the stack count and whether a skill is in use.
		    return !playerInput.isSkillInUse && CurrentStack > 0;
	    }

	    public void LaunchTornado()
	    {
		    Projectile.Projectile tornado = GetATornado();
		    if (tornado != null)
		    {
			    Vector3 startPos = new Vector3(playerComponents.Transform.position.x,
				    Ground.groundHeight, 0);
			    // Speed follows the player's current speed: 6 with multiplier 2 gives 12, for
			    // timeLife seconds.
			    tornado.Launch(startPos, Vector2.right, playerComponents.PlayerMovement.currentSpeed * speedMultiplier, timeLife);   
		    }
		    
		    PlayMainSound();
	    }

	    
	    

	    private Projectile.Projectile GetATornado()
	    {
		    foreach (Projectile.Projectile projectile in tornadoPool)
		    {
			    if (!projectile.IsActive())
			    {
				    return projectile;
			    }
		    }

		    // With no inactive tornado, another is instantiated and kept, so the list only grows.
		    GameObject tornadoObj = Instantiate(tornadoPrefab);
		    Projectile.Projectile bullet = tornadoObj.GetComponent<Projectile.Projectile>();
		    tornadoPool.Add(bullet);
		    return bullet;
	    }

	    protected override void OnSkillRefresh()
	    {
		    base.OnSkillRefresh();
		    // A refresh refills the stacks and, through the setter, restores the counter text.
		    CurrentStack = maxStack;
	    }


    }
}
