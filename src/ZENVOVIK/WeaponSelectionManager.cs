/*
 * A singleton carousel that keeps exactly one entry of weaponList active, chosen by enabledIndex.
 * ToLeft and ToRight play a sound, step the index and wrap it, and holding the UnlockCar input
 * asks WeaponManager to buy the weapon being shown.
 */
using System.Collections.Generic;
using UnityEngine;
using MISANOR.OneClickCarCreator;
namespace ZENVOVIK
{
	public class WeaponSelectionManager : MonoBehaviour
	{
		public static WeaponSelectionManager WEAPON_SELECTION_MANAGER = null;

		
		private AudioSource sound_selectionChange;


		public List<GameObject> weaponList = new List<GameObject>();

		

		public int enabledIndex = 1;


		// Start is called before the first frame update
		void Start()
		{
			WEAPON_SELECTION_MANAGER = this;

			// Requires a child named sound_selectionChange with an AudioSource, because ToLeft and
			// ToRight play it.
			sound_selectionChange = BasicFunctions.GetTransformInChildsByName(transform, "sound_selectionChange").GetComponent<AudioSource>();
			ThereIsAChange();
		}

		private void ThereIsAChange()
		{
			// Wrapping keeps the index between 1 and Count − 1, so entry 0 is never selected. With
			// four weapons, stepping left from 1 gives 3, and stepping right from 3 gives 1.
			if (enabledIndex < 1) enabledIndex = weaponList.Count - 1;
			if (enabledIndex > weaponList.Count - 1) enabledIndex = 1;

			//set
			if (weaponList.Count > 0)
			{
				for (int i = 0; i < weaponList.Count; i++)
				{
					weaponList[i].SetActive(i == enabledIndex);
				}
			}
		}

		public void ToLeft()
		{
			sound_selectionChange.Play();
			enabledIndex -= 1;

			ThereIsAChange();
		}

		public void ToRight()
		{
			sound_selectionChange.Play();
			enabledIndex += 1;

			ThereIsAChange();
		}

		// Update is called once per frame
		void Update()
		{



            // GetButton stays true while the input is held, so a purchase is attempted every
            // frame. After the first success the weapon is no longer locked, and the repeated
            // calls change nothing.
            if (CrossPlatformInputManager.ButtonExists("UnlockCar") && CrossPlatformInputManager.GetButton("UnlockCar"))
            {
                Debug.Log("UnlockWeapon: " + enabledIndex);
				if (WeaponManager.WEAPON_MANAGER)
				{
					WeaponManager.WEAPON_MANAGER.UnlockActualWeaponByIndex(enabledIndex);
				}
				else
                {
                    Debug.Log("NOTE: WeaponManager not defined");
				}
            }
        }
	}
}
