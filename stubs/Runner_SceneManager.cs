// Stand-in for the Curved World asset's runner scene manager: it holds the speed at which the
// scene would scroll toward the runner; nothing is drawn here.
using UnityEngine;

namespace VacuumShaders.CurvedWorld {

	public class Runner_SceneManager : MonoBehaviour {
		public float speed;
	}
}
