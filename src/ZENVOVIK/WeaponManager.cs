/*
 * A singleton, set in Start, that prices weapons and buys them with the saved cash. An entry of 0
 * in listOfUnlockedWeapons means the weapon is locked. Unlocking subtracts the price, sets the
 * entry to 1 and saves the config.
 */
using UnityEngine;

namespace ZENVOVIK
{
	public class WeaponManager : MonoBehaviour
	{
		public static WeaponManager WEAPON_MANAGER = null;

		
		// Start is called before the first frame update
		void Start()
		{
			WEAPON_MANAGER = this;

		
		}

		public bool GetWeaponIsUnLockableByIndex(int index)
		{
			return (GetActualWeaponLockedByIndex(index)	&&	//Is locked?
					ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash >= GetActualWeaponPriceByIndex(index)	//Have enough cash?
				);
		}
		public bool GetActualWeaponLockedByIndex(int ind)
		{
			// The index must be within listOfUnlockedWeapons, or the lookup throws.
			return ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedWeapons[ind] == 0;
		}



		public int GetActualWeaponPriceByIndex(int index)
		{
			switch (index)
			{
				case 0:	return 0;
				case 1:	return 0;
				case 2: return 100;
				case 3: return 200;




				// Any other index is priced at 9999999, so it can be unlocked only with at least
				// that much cash.
				default: return 9999999;
			}
		}

		public void UnlockActualWeaponByIndex(int weaponIndex)
		{
			if (GetWeaponIsUnLockableByIndex(weaponIndex))
			{
				// Buying never happens twice, because an entry already set to 1 fails both this
				// check and the locked check above.
				if (ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedWeapons[weaponIndex] == 0)
				{
					ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash -= GetActualWeaponPriceByIndex(weaponIndex);
					ConfigSaver.CONFIG_SAVER.parameters.listOfUnlockedWeapons[weaponIndex] = 1;
					ConfigSaver.CONFIG_SAVER.SaveConfig();
				}
			}



		}
	}
}
