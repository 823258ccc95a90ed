/*
 * Plays randomly chosen songs on this object's AudioSource. Start waits startDelay seconds, then
 * playNewSong picks a song that differs from the last one. Update starts the next song once the
 * clip length plus songDelay has passed. musicFade blocks further songs and ramps the volume to
 * zero.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class musicManager : MonoBehaviour
{
    public AudioClip[] songs;
    public float startDelay;
    public float songDelay;
    private float counter;
    private float songLength;
    private bool canPlay;
    private AudioClip currentSong;

    public musicManager()
    {
        startDelay = 8f;
        songDelay = 8f;
    }

    public virtual IEnumerator Start()
    {
        yield return new WaitForSeconds(startDelay);
        playNewSong();
    }

    public virtual void Update()
    {
        float deltaTime;
        // Unscaled time keeps the schedule running while Time.timeScale is 0 or slowed.
        deltaTime = Time.unscaledDeltaTime;
        counter += deltaTime;
        if ((counter > songLength && canPlay))
        {
            canPlay = false;
            playNewSong();
        }
    }

    public virtual void playNewSong()
    {
        int songIndex;
        songIndex = UnityEngine.Random.Range(0, songs.Length);
        // Redraws recursively until a different song comes up; with one song it replays that song,
        // and an empty array throws on the index.
        if (songs[songIndex] != currentSong || songs.Length == 1)
        {
            print(RuntimeServices.op_Addition("Song Chosen: ", songs[songIndex].name));
            counter = 0f;
            currentSong = songs[songIndex];
            // Sets the deadline Update waits for, e.g. a 180 s clip plus 8 s delay gives 188 s;
            // canPlay stays false until this first runs.
            songLength = currentSong.length+songDelay;
            canPlay = true;
            audio.clip = currentSong;
            audio.Play();
        }
        else
        {
            print("Same song repeated, trying again.");
            playNewSong();
        }
    }
    
    /// <summary>
    /// On the player's death the music fades out over two seconds, and no next song follows.
    /// </summary>
    public virtual IEnumerator musicFade()
    {
        canPlay = false;
        while (audio.volume > 0)
        {
            audio.volume -= Time.unscaledDeltaTime / 2;
            yield return null;
        }
        audio.Stop();
    }

    public virtual void Main()
    {
    }
}
