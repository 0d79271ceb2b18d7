/*
 * A component whose only behavior is to log, on Awake, that the remote server is disabled in this
 * build.
 */
using UnityEngine;


namespace FlyingWormConsole3 {
	public class ConsoleProRemoteServer : MonoBehaviour {

		public bool useNATPunch = false;
		public int port = 51000;

		public void Awake () {
			Debug.Log("Console Pro Remote Server is disabled in release mode, please use a Development build or define DEBUG to use it");
		}

	}
}
