/*
 * Moves a Spine eye bone to a fixed local offset while a character is in a conversation. Start
 * finds the bone by name and hooks the skeleton's local update, which writes the offset whenever
 * HaveTalk is true. The static helpers switch HaveTalk on or off for the contact person, the
 * player and an optional linked character together, and set their targets to each other's
 * eyePosition.
 */
using ZalvaFen.Managers;
using Season2;
using Spine.Unity;
using UnityEngine;

namespace ZalvaFen.Character
{
	public class Season2CharacterEyeController : MonoBehaviour
	{
		/// <summary>
		/// The vector's x comes from eyeYPosition and its y from eyeXPosition.
		/// </summary>
		private Vector2 EyeDirection => new Vector2 (eyeYPosition,eyeXPosition);
		[SpineBone]
		public string boneName;
		
		[SerializeField] 
		private SkeletonAnimation animated;
		
		private Spine.Skeleton skeleton;
		private Spine.Bone     bone;
		
		[SerializeField]
		[Range(-10,10)]
		private float eyeXPosition;
		[SerializeField]
		[Range(-10,10)]
		private float eyeYPosition;

		public Transform target;
		public bool      HaveTalk;
		public Transform eyePosition;
		
		

		private void Start()
		{
			skeleton = animated.Skeleton;
			bone = skeleton.FindBone(boneName);
			// UpdateLocal runs after the animation has posed the bones, so the offset written here
			// replaces the animated position of that bone.
			animated.UpdateLocal += SkeletonAnimation_UpdateLocal;
		}

		private void SkeletonAnimation_UpdateLocal (ISkeletonAnimation iSkeleton)
		{
			if(HaveTalk)
				bone.SetLocalPosition(EyeDirection);
		}

		
		
		
		public static void KeepEyesOnTheTarget (Season2ContactPersonInteraction _contactPerson)
		{
			_contactPerson.characterEyeController.HaveTalk = true;
			_contactPerson.characterEyeController.target   = Season2Player.Instance.CharacterEyeController.eyePosition;

			Season2Player.Instance.CharacterEyeController.HaveTalk = true;
			Season2Player.Instance.CharacterEyeController.target   = _contactPerson.characterEyeController.eyePosition;

			// A linked character also looks at the player, but the player's target stays the first
			// contact person.
			if (_contactPerson.linkToAnotherCharacter)
			{
				_contactPerson.nextCharacter.characterEyeController.HaveTalk = true;
				_contactPerson.nextCharacter.characterEyeController.target   = Season2Player.Instance.CharacterEyeController.eyePosition;
			}
		}

		public static void ReturnEyesToDefault (Season2ContactPersonInteraction _contactPerson)
		{
			// Does nothing unless the contact person is currently talking. The player's HaveTalk
			// is cleared, while its target keeps the last value.
			if (_contactPerson.characterEyeController.HaveTalk)
			{
				_contactPerson.characterEyeController.HaveTalk = false;
				Season2Player.Instance.CharacterEyeController.HaveTalk = false;

				_contactPerson.characterEyeController.target = null;
				if (_contactPerson.linkToAnotherCharacter)
				{
					_contactPerson.nextCharacter.characterEyeController.HaveTalk = false;
					_contactPerson.nextCharacter.characterEyeController.target   = null;
				}
			}
		}
		
		

		public void ChangeXEyeDirection(float _direction)
		{
			eyeXPosition = _direction;
		}

		public void ChangeYEyeDirection(float _direction)
		{
			eyeYPosition = _direction;
		}

		public void ChangeEyeTarget(Season2ContactPersonInteraction _contactPerson)
		{
			KeepEyesOnTheTarget(_contactPerson);
		}
	}
}
