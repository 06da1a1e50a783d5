using System.Collections;
using UnityEngine;

[System.Serializable]
public class DialogInfo
{
	public GameID _GameID;
	public AudioClip[] _VOs;
}

/// <summary>
/// Picks a random clip from a random dialog entry whose game has a highest reward level of 0.
/// </summary>
public class NPCDialog : MonoBehaviour
{	
	public DialogInfo[] _DialogList;
	
	private int GetRandomGame()
	{
		ArrayList list = new ArrayList();
		int randGame = -1;
		int roomLevel = 0;
			
		if (_DialogList != null)
		{
			if (_DialogList.Length > 0) //Search the dialog array
			{
				for (int li = 0; li < _DialogList.Length; li++)
				{
					if (_DialogList[li] != null)
					{
						int gameNum = (int)_DialogList[li]._GameID;
						Debug.Log("The game is "+_DialogList[li]._GameID);

						// Only games whose highest reward level is 0 qualify.
						roomLevel = ProductData.GetHighestRewardLevel(gameNum);
						// if (0) then it met my condition
						if (roomLevel == 0)
						{
							list.Add(li);
						}
					}

				}
				
				//We've now found the list of indexes in our dialog array
				if (list.Count > 0)
				{				
					int[] myList = (int[])list.ToArray(typeof(int));
					//Contrain the rand number to be within the list range 
					int randomListIndex = Random.Range(0, list.Count);

					//Get the game index in to the dialog array!
					randGame = myList[randomListIndex];
				}
			}
		}
		
		// Gives -1 when the list is null or empty, or when no entry qualifies.
		return randGame; // return the index of the selected game in our dialog array
	}

	private AudioClip GetRandomVO(int gameIndex)
	{
		//Get a random VO from this game!
		if (_DialogList[gameIndex]._VOs != null)
		{
			if (_DialogList[gameIndex]._VOs.Length > 0)
			{
				AudioClip[] voList = _DialogList[gameIndex]._VOs;

				//Contrain the rand number to be within the list range 
				int randomVO = Random.Range(0, voList.Length); 

				Debug.Log("The rand vo is "+voList[randomVO]);

				return voList[randomVO];
							
			}
		}

		Debug.Log("The rand vo is -1");
		return null;
	}


	/// <summary>
	/// Returns the clip without playing it. Gives null when no entry qualifies or the chosen entry
	/// has no clips.
	/// </summary>
	public AudioClip PlayVO()
	{
		int game = GetRandomGame();
		AudioClip vo = null;

		if (game >= 0)
			vo = GetRandomVO(game);

		return vo;
	}


}
