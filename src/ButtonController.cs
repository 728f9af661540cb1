/*
 * Times how long the pointer hovers over this element: the pointer handlers toggle active, and
 * Update adds frame time to clicking while it is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{

    public bool active;

    private Button button;

    void Start()
    {
        button = GetComponent<Button>();
    }

    public float clicking;

    void Update()
    {   
        if (active)
        {
            clicking += Time.deltaTime;
        }else
        {
			// Leaving resets the count.
			clicking = 0;
        }
    }

    public void OnPointerEnter(PointerEventData eventData){
		active = true;
	}

	public void OnPointerExit(PointerEventData eventData){
		active = false;
	}
}
