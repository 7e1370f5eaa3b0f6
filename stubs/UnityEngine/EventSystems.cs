// Stands in for UnityEngine.EventSystems: the UI base class and the event data (no input is dispatched).
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public class BaseEventData
	{
	}
}
