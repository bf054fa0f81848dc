using UnityEngine;
using UnityEngine.UI;

// Menu music: plays at the volume of the ChangeVolume slider, which is saved as Volume.
public class MusicScript : MonoBehaviour
{
    public void SetVolume()
    {
        float volume = GameObject.Find("ChangeVolume").GetComponent<Slider>().value;
        GetComponent<AudioSource>().volume = volume;
        PlayerPrefs.SetFloat("Volume", volume);
    }
}
