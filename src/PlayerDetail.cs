/*
 * Holds references to four UI Text fields that show one player's rank, name, score and cash.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerDetail : MonoBehaviour {
		public Text _Rank, _PlayerName, _PlayerScore, _PlayerCash;
}
