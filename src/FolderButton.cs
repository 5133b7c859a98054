/*
 * Opens a folder beside the working directory in Windows Explorer when the mouse is released over
 * this object, and deactivates the object when hideInDemo is set and the game is not owned.
 */
using SelbeRio.Events;
using UnityEngine;
using SelbeRio.Interface;
using System.Diagnostics;
using System.IO;


public class FolderButton : MonoBehaviour {
	public string folderName = "Resurse";
	
	public bool hideInDemo = true;
	
	void Start () {
		if(hideInDemo && !MainInterface.ownsGame)
		{
			this.gameObject.SetActive(false);
		}
		
		gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += doOpenFolder;
	}
	
	void doOpenFolder(GameObject target,MouseEventType type)
	{
		
		if(type == MouseEventType.RELEASE_IN){
			
			Process.Start("explorer.exe", Path.GetFullPath(".") + "\\" + folderName);
			
		}
	}
}
