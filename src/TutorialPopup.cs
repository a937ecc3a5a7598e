/*
 * Shows a single tutorial page. Show destroys any open instance and creates a new one under
 * PopupManager. Init then hides every entry in ListTutorials and activates the one at
 * tutorial_index, which must lie within the list. OnClick closes the popup.
 */
using UnityEngine;

public class TutorialPopup : MonoBehaviour 
{
	public static TutorialPopup Instance
	{
		get;
		set;
	}
	
	public System.Collections.Generic.List<GameObject> ListTutorials;
	
	public static void Show(int tutorial_index)
	{
		DestroyPopup();
		Instance = ((GameObject) Instantiate(Resources.Load("Popup/TutorialPopup"))).GetComponent<TutorialPopup>();
		PopupManager.instance.Add(Instance.gameObject);
		Instance.transform.localScale = Vector3.one;
		Instance.Init(tutorial_index);
	}
	
	public void Init(int tutorial_index)
	{
		foreach (GameObject go in ListTutorials)
		{
			go.SetActive(false);
		}
		ListTutorials[tutorial_index].SetActive(true);
	}
	
	public static void DestroyPopup()
	{
		if (Instance != null) 
			Destroy(Instance.gameObject);
	}
	
	public void OnClick() 
	{
		DestroyPopup();
	}
}
