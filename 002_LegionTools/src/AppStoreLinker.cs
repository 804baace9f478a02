/*
 * Downloads a text file that holds a store link and opens that link. LinkToAppStore starts the
 * request, and a coroutine waits for it to finish. If the text is not empty the coroutine opens it
 * as a URL, then it disposes the request and removes this component.
 */
using UnityEngine;
using System.Collections;
using System;

public class AppStoreLinker : MonoBehaviour, IDisposable
{
	private string mUrlToFindAppStoreLink = "http://dev.studio.example/pyramid/AppStore/" + "AppStoreLink.txt";
	private WWW mDownload                 = null;
	
	private IEnumerator downloadTextFile()
	{
		// wait until WWW returns
		yield return mDownload;
		
		if(mDownload.text.Length == 0)
		{
			Debug.Log("COULD NOT FIND LINK TO APPSTORE");
		}
		else
		{
			Debug.Log("LINK TO APPSTORE FOUND");
			Application.OpenURL(mDownload.text);
		}
		
		mDownload.Dispose();
		mDownload = null;

		Destroy(this) ;
	}
	
	public void LinkToAppStore()
	{		
		mDownload = new WWW(mUrlToFindAppStoreLink);
		
		StartCoroutine(downloadTextFile());
	}
	
	~AppStoreLinker() {
		Dispose(false) ;
	}
	
	public void Dispose() {
		Dispose(true);
		GC.SuppressFinalize(this) ;
	}

	private void Dispose(bool disposing) {
		if(disposing && mDownload != null) {
			mDownload.Dispose() ;
			mDownload = null ;
		}
	}
}
