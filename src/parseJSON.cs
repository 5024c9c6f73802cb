/*
 * Plain data holder with token, message and status strings.
 */
using UnityEngine;

public class parseJSON  {
		public string pToken;
		public string pMessage;
		public string pStatus;
}
