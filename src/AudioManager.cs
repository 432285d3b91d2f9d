using System;
using UnityEngine;

// This class allow to play a sound clip attached to a game object. Uses:
// GameObject sound = AudioManager.PlayClip(clip, trans, 0.5f, 1.0f, false);
// sound.transform.position = new Vector3(x, y, z);
public static class AudioManager {
 
    
    public static GameObject PlayClip(AudioClip clip, Transform emitter) {
        return PlayClip(clip, emitter, 1.0f, 1.0f, false) ;
    }
    
	public static GameObject PlayClip(AudioClip clip, Transform emitter, float volume)  {
        return PlayClip(clip, emitter, volume, 1.0f, false) ;
    }
 
   
	public static GameObject PlayClip(AudioClip clip, Transform emitter, float volume, float pitch)  {
        return PlayClip(clip, emitter, volume, pitch, false) ;
    }
 
   
	/// <summary>
	/// The created object is parented to the emitter, so destroying the emitter also destroys the
	/// sound.
	/// </summary>
	public static GameObject PlayClip(AudioClip clip, Transform emitter, float volume, float pitch, bool loop)  {
        //Create an empty game object
        GameObject go = new GameObject ("Sound: " + clip.name);
        go.transform.position     = emitter.position;
        go.transform.parent       = emitter;
 
        //Create a source
        AudioSource source   = (AudioSource) go.AddComponent (typeof (AudioSource));
        source.clip          = clip;
        source.volume        = volume;
        source.pitch         = pitch;
        source.loop          = loop;
        source.Play ();
 
        if(loop == false)
		{
        	// One-shot sounds remove themselves after the clip length; looping sounds stay until
        	// the caller destroys the returned object.
        	UnityEngine.Object.Destroy(go, clip.length);
		}
        return go;
    }
}
