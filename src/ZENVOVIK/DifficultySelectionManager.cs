/*
 * Steps a difficulty choice through indices 0 to 5 with left and right calls, playing a sound on
 * each step and writing the result to GameConfiguration.SELECTED_DIFFICULTY_INDEX. Start must run
 * before ToLeft or ToRight, because it looks up the AudioSource and sets the static instance.
 */
using MISANOR.OneClickCarCreator;
using UnityEngine;
using UnityEngine.UI;

namespace ZENVOVIK
{
    public class DifficultySelectionManager : MonoBehaviour
	{

		private int enabledIndex = GameConfiguration.SELECTED_DIFFICULTY_INDEX;


		public static DifficultySelectionManager DIFFICULTY_SELECTION_MANAGER = null;

		AudioSource sound_selectionChange;


		// Use this for initialization
		void Start()
		{
			DIFFICULTY_SELECTION_MANAGER = this;

			sound_selectionChange = BasicFunctions.GetTransformInChildsByName(transform, "sound_selectionChange").GetComponent<AudioSource>();

			ThereIsAChange();
		}

		public int GetEnabledIndex()
		{
			return enabledIndex;
		}

		private void ThereIsAChange()
		{

			// Wraps around, so stepping left from 0 gives 5 and stepping right from 5 gives 0.
			if (enabledIndex < 0)
			{
				enabledIndex = 5;
			}

			if (enabledIndex > 5)
			{
				enabledIndex = 0;
			}			

			GameConfiguration.SELECTED_DIFFICULTY_INDEX = enabledIndex;

		}

		public void ToLeft()
		{
			sound_selectionChange.Play();
			enabledIndex--;
			ThereIsAChange();
		}
		public void ToRight()
		{
			sound_selectionChange.Play();
			enabledIndex++;
			ThereIsAChange();
		}



		// Update is called once per frame
		void Update()
		{
			
		}
	}
}
