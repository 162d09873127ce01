// Stand-in for the Unity engine: the uGUI event system as data; the player picks the pointer target and presses.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive()
		{
			return isActiveAndEnabled;
		}
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem)
		{
		}
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}
	}

	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> s_Systems = new List<EventSystem>();

		// The UI object under the cursor, set by the player; null when the cursor is over the world.
		internal static GameObject pointerOver;

		GameObject m_CurrentSelected;
		bool m_Selecting;

		public static EventSystem current
		{
			get
			{
				s_Systems.RemoveAll(s => s == null);
				return s_Systems.Count > 0 ? s_Systems[0] : null;
			}
		}

		protected virtual void OnEnable()
		{
			s_Systems.Add(this);
		}

		protected virtual void OnDisable()
		{
			s_Systems.Remove(this);
		}

		public void SetSelectedGameObject(GameObject selected)
		{
			if (m_Selecting || selected == m_CurrentSelected)
			{
				return;
			}
			m_Selecting = true;
			var data = new BaseEventData(this);
			if (m_CurrentSelected != null)
			{
				foreach (var s in m_CurrentSelected.GetComponents<UnityEngine.UI.Selectable>())
				{
					s.OnDeselect(data);
				}
			}
			m_CurrentSelected = selected;
			if (selected != null)
			{
				foreach (var s in selected.GetComponents<UnityEngine.UI.Selectable>())
				{
					s.OnSelect(data);
				}
			}
			m_Selecting = false;
		}

		public bool IsPointerOverGameObject()
		{
			return pointerOver != null && pointerOver.activeInHierarchy;
		}
	}
}
