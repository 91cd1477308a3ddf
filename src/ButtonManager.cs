/*
 * Turns a sprite into a menu button: a press shows the pressed sprite. A release over the same
 * object raises, through EventManager, the event chosen by the GameObject's name. Every instance
 * also listens for the play and quit events and reacts by loading EmptyScene or quitting the
 * application.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonManager : MonoBehaviour
{
	public Sprite pressed;
	public Sprite unpressed;
	[HideInInspector]public GameObject sourceButton;
	[HideInInspector]public GameObject sourceUnButton;
	private SpriteRenderer SR;
	/// <summary>
	/// When true, each press toggles between the two sprites and release leaves the sprite as it
	/// is; otherwise release restores unpressed.
	/// </summary>
	public bool One_State;
	private static Dictionary<string, int> bi;
	
	private void Start()
	{
		SR = gameObject.GetComponent<SpriteRenderer>();
		EventManager.OnPlayClicked += new EventManager.PlayClicked(PlayClicked);
		EventManager.OnQuitClicked += new EventManager.QuitClicked(QuitClicked);
	}
	
	private void OnMouseDown()
	{
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			
			// Remembers which object lay under the cursor, within 100 units, at press time, to
			// compare against on release.
			if (Physics.Raycast(ray, out hit, 100.0f))
			{
				sourceButton = hit.transform.gameObject;
			}
		}
		buttonPressed();
	}
	
	private void OnMouseUp()
	{
		if (Input.GetMouseButtonUp(0))
		{
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			
			if (Physics.Raycast(ray, out hit, 100.0f))
			{
				sourceUnButton = hit.transform.gameObject;
			}
		}
		buttonUnPressed();
	}
	
	private void buttonPressed()
	{
		
		
		if(One_State)
		{
			if(SR.sprite == pressed)
			{
				SR.sprite = unpressed;
			}
			else
			{
				SR.sprite = pressed;
			}	
		}
		else
		{
			SR.sprite = pressed;
		}
	}
	
	private void buttonUnPressed()
	{
		// Dragging off before release cancels the click: the sprite is reset and no event fires.
		if(sourceButton != sourceUnButton)
		{
			sourceButton = null;
			sourceUnButton = null;
			SR.sprite = unpressed;
			return;
		}
		if(!One_State){SR.sprite = unpressed;}
		// Names other than the four listed raise nothing.
		switch (gameObject.name)
		{
			case "PlayButton":
				EventManager.PlayEvent();
				break;
			case "QuitButton":
				EventManager.QuitEvent();
				break;
			case "InfoButton":
				EventManager.InfoEvent();
				break;
			case "SoundButton":
				EventManager.SoundEvent();
				break;
		}
		sourceButton = null;
		sourceUnButton = null;
	}

	private void PlayClicked()
	{
		Application.LoadLevel("EmptyScene");
	}
	
	private void QuitClicked()
	{
		Application.Quit();
	}

	private void OnDestroy()
	{
		EventManager.OnPlayClicked -= new EventManager.PlayClicked(PlayClicked);
		EventManager.OnQuitClicked -= new EventManager.QuitClicked(QuitClicked);
		
	}
}
