/*
 * Declares an empty generic internal class with no members or behaviour.
 */
namespace Assets.Scripts.prefab
{
	internal class ArrayList<T>
	{
	}
}
