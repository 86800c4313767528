/*
 * A component with an empty Start, so attaching it has no effect.
 */
using UnityEngine;

namespace com.spring.paohuzi
{
	public class PaohuziLogic : MonoBehaviour {

		void Start () {
		}
	}
}
