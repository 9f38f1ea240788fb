/*
 * Character component that holds the pivot, the center and the soft-body collider. On init it
 * registers the collider as an impactable part of its character. It disables the collider when the
 * character's health runs out and re-enables it whenever the component is enabled. The empty hooks
 * are there for subclasses to override.
 */
using Gameplay.Combat;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Gameplay.Character
{
	public class Body : MonoBehaviour, IBodyComponent, IComponent
	{
		[SerializeField]
		private Transform bodyPivot;
		[SerializeField]
		private Transform bodyCenter;
		[SerializeField]
		private BoxCollider2D softBody;

		protected ICharacter character;
		public Transform BodyPivot
		{
			get
			{
				return bodyPivot;
			}
		}
		public Transform BodyCenter
		{
			get
			{
				return bodyCenter;
			}
		}
		public BoxCollider2D SoftBody
		{
			get
			{
				return softBody;
			}
		}

		public virtual void InitComponent(ICharacter character)
		{
			this.character = character;
			// Reads character.Stat directly, so the character must already have its stat component
			// when this runs.
			character.Stat.OnRunOutOfHealth += OnRunOutOfHealth;
			DefinedImpactableObject.DefineImpactableObject(softBody, character);
		}

		protected virtual void OnRunOutOfHealth()
		{
			EnableSoftBody(false);
		}

		public virtual void OnAwakeComponent()
		{
			
		}

		public virtual void OnEnableComponent()
		{
			EnableSoftBody(true);
		}

		public virtual void OnStartComponent()
		{
			
		}

		public virtual void OnGameStateChanged(GameState gameState)
		{
			
		}

		public virtual void EnableSoftBody(bool isEnable)
		{
			// The soft-body collider must be assigned in the inspector, since it is used without a
			// null check.
			softBody.enabled = isEnable;
		}
	}
}
