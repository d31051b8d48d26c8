using UnityEngine;

public class MxButton : MonoBehaviour {

	public delegate void ClickEvent(MxButton btn);

	private ClickEvent m_onClick;

	public void AddClickEvent(ClickEvent handler)
	{
		m_onClick += handler;
	}

	// Unity sends this when the button is clicked.
	void OnMouseUpAsButton()
	{
		if(m_onClick != null)
			m_onClick(this);
	}
}
