/*
 * Updates the weapon-selection screen every frame from the selected index in
 * WeaponSelectionManager and the data in WeaponManager. Start finds each label, overlay and button
 * by child name and remembers where the unlock button sits. Update zeroes the four stat boards and
 * shows the locked overlay and the price only for a locked weapon. It shows or hides the unlock
 * button by moving it between its stored position and TOO_FAR_POSITION rather than deactivating
 * it. Both singletons must exist for the weapon-specific parts to update, while the back button is
 * updated in any case.
 */
using UnityEngine;

using UnityEngine.UI;


namespace ZENVOVIK
{
	public class WeaponSelectionHud : MonoBehaviour
	{
		
		 

		private CartoonScoreBoard2D SpeedValue;
		private CartoonScoreBoard2D AccelValue;
		private CartoonScoreBoard2D ControlValue;
		private CartoonScoreBoard2D ResistanceValue;


		private GameObject BackButton;


		private GameObject LockedCar;
		private CartoonScoreBoard2D ActualTotalCash;
		private CartoonScoreBoard2D ActualCarPrice;

		private GameObject UnlockButton;

		private Vector3 UnlockButtonPosition = Vector3.zero;


		// Start is called before the first frame update
		void Start()
		{
			// Makes sure the config is loaded, because Update reads cash and unlock flags from it.
			ConfigSaver.LoadIfNotExists();

			SpeedValue = BasicFunctions.GetTransformInChildsByName(transform, "SpeedValue").GetComponent<CartoonScoreBoard2D>();
			AccelValue = BasicFunctions.GetTransformInChildsByName(transform, "AccelValue").GetComponent<CartoonScoreBoard2D>();
			ControlValue = BasicFunctions.GetTransformInChildsByName(transform, "ControlValue").GetComponent<CartoonScoreBoard2D>();
			ResistanceValue = BasicFunctions.GetTransformInChildsByName(transform, "ResistanceValue").GetComponent<CartoonScoreBoard2D>();

			// Every named child must exist, otherwise Start fails at the first one missing.
			BackButton = BasicFunctions.GetTransformInChildsByName (transform, "BackButton").gameObject;
			BackButton.SetActive (false);


			ActualTotalCash = BasicFunctions.GetTransformInChildsByName(transform, "ActualTotalCash").GetComponent<CartoonScoreBoard2D>();
			ActualCarPrice = BasicFunctions.GetTransformInChildsByName(transform, "ActualCarPrice").GetComponent<CartoonScoreBoard2D>();

			LockedCar = BasicFunctions.GetTransformInChildsByName(transform, "LockedCar").gameObject;

			LockedCar.SetActive(false);

			UnlockButton = BasicFunctions.GetTransformInChildsByName(transform, "UnlockButton").gameObject;
			// The original spot is stored so the button can be moved back after being sent away.
			UnlockButtonPosition = UnlockButton.transform.position;
		
		}

		// Update is called once per frame
		void Update()
		{

			// The stat boards are overwritten with 0 on every frame.
			SpeedValue.SetText("0");
			AccelValue.SetText("0");
			ControlValue.SetText("0");
			ResistanceValue.SetText("0");

			if (WeaponManager.WEAPON_MANAGER && WeaponSelectionManager.WEAPON_SELECTION_MANAGER)
			{
				bool locked = WeaponManager.WEAPON_MANAGER.GetActualWeaponLockedByIndex(WeaponSelectionManager.WEAPON_SELECTION_MANAGER.enabledIndex);

				LockedCar.SetActive(locked);



				//Show prices :D
				ActualTotalCash.SetText("ERROR");
					ActualTotalCash.SetText("Points " + ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash.ToString());

					ActualCarPrice.SetText(WeaponManager.WEAPON_MANAGER.GetActualWeaponPriceByIndex(WeaponSelectionManager.WEAPON_SELECTION_MANAGER.enabledIndex).ToString());
					// The price label is visible only while the selected weapon is still locked.
					ActualCarPrice.gameObject.SetActive(WeaponManager.WEAPON_MANAGER.GetActualWeaponLockedByIndex(WeaponSelectionManager.WEAPON_SELECTION_MANAGER.enabledIndex));


					// The button is reachable only when the weapon is locked and the cash covers
					// its price.
					if (WeaponManager.WEAPON_MANAGER.GetWeaponIsUnLockableByIndex(WeaponSelectionManager.WEAPON_SELECTION_MANAGER.enabledIndex))
					{
						UnlockButton.transform.position = UnlockButtonPosition;
					}
					else
					{
						UnlockButton.transform.position = BasicDefines.TOO_FAR_POSITION;
					}
				



			}

			
				// The back button is shown only when a SceneConnector exists and its previous
				// level is 1.
				BackButton.SetActive((SceneConnector.SCENE_CONNECTOR != null) && (SceneConnector.SCENE_CONNECTOR.previousLevel == 1));
			
		}
	}
}
