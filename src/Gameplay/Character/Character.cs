/*
 * Base for characters built from a body component and a stat component found on the same
 * GameObject. Awake finds them, wires the stat's health and damage events to overridable hooks,
 * initialises both with this character, and then calls their awake hooks, in that order. OnEnable
 * calls their enable hooks, and game state events are forwarded to both. It keeps listening only
 * in the Gameplay scene; loading any other scene unsubscribes it and deactivates its GameObject.
 */
using Gameplay.Combat;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Gameplay.Character
{
	public class Character : MonoBehaviour, ICharacter, IImpactableObject
	{
		protected IBodyComponent body;
		protected IStatComponent stat;
		protected ICharacter character;

		public IBodyComponent Body
		{
			get
			{
				return body;
			}
		}

		public IStatComponent Stat
		{
			get
			{
				return stat;
			}
		}

		protected virtual void Awake()
		{
			// InitComponents and AwakeComponents use the references GetComponents sets, so this
			// order has to stay.
			GetComponents();
			InitComponents();
			AwakeComponents();
			SceneManager.sceneLoaded += SceneManagerOnSceneLoaded;
			GameStateManager.gameStateChanged += OnGameStateChanged;
		}

		protected virtual void SceneManagerOnSceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
		{
			if (string.Equals(scene.name, "Gameplay"))
			{
				// Only the Gameplay scene keeps the character listening; other scenes detach and
				// hide it. The handler is taken off first, so one made in Awake is not doubled.
				GameStateManager.gameStateChanged -= OnGameStateChanged;
				GameStateManager.gameStateChanged += OnGameStateChanged;
				return;
			}
			// Outside the Gameplay scene the character stops receiving game states and is hidden
			// if it is active.
			GameStateManager.gameStateChanged -= OnGameStateChanged;
			if (base.gameObject.activeInHierarchy)
			{
				base.gameObject.SetActive(value: false);
			}
		}

		protected virtual void OnEnable()
		{
			EnableComponents();
		}

		protected virtual void Start()
		{
			
		}

		protected virtual void OnDestroy()
		{
			SceneManager.sceneLoaded -= SceneManagerOnSceneLoaded;
			GameStateManager.gameStateChanged -= OnGameStateChanged;
		}

		protected virtual void OnGameStateChanged(GameState gameState)
		{
			if (body != null)
			{
				body.OnGameStateChanged(gameState);
			}
			
			if (stat != null)
			{
				stat.OnGameStateChanged(gameState);
			}
		}

		protected virtual void OnRunOutOfHealth()
		{
			
		}

		protected virtual void OnGetDamaged()
		{
			
		}

		#region Component Control
		protected virtual void GetComponents()
		{
			// Either component may be missing. Every later step checks for null, so a character
			// without a stat component gets no health or damage hooks.
			body = GetComponent<IBodyComponent>();
			stat = GetComponent<IStatComponent>();
			if (stat != null)
			{
				stat.OnRunOutOfHealth += OnRunOutOfHealth;
				stat.OnGetDamaged += OnGetDamaged;
			}
		}

		protected virtual void InitComponents()
		{
			if (body != null)
			{
				body.InitComponent(this);
			}
			if (stat != null)
			{
				stat.InitComponent(this);
			}
		}

		protected virtual void AwakeComponents()
		{
			if (body != null)
			{
				body.OnAwakeComponent();
			}
			if (stat != null)
			{
				stat.OnAwakeComponent();
			}
		}

		protected virtual void EnableComponents()
		{
			if (body != null)
			{
				body.OnEnableComponent();
			}
			if (stat != null)
			{
				stat.OnEnableComponent();
			}
		}
		#endregion

		public virtual ICharacter CharacterComponents
		{
			get
			{
				return this;
			}
		}
	}
}
