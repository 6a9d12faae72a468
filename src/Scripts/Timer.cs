using UnityEngine;
using TMPro;
using UnityEngine.Events;

public class Timer : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI timerText;
    [SerializeField] private float remainingTime;

    public UnityEvent konec;
    

    // Update is called once per frame
    void Update()
    {
        
        // Counts down while positive. On the frame it drops below zero, it snaps to 0 and fires
        // konec once, since neither branch runs after that. A start value of exactly 0 never fires
        // konec.
        if (remainingTime > 0)
        {
            remainingTime -= Time.deltaTime;
        }
        else if (remainingTime < 0)
        {
            remainingTime = 0;
            timerText.color = Color.blue;
            //tady se hodi udalost funkce pro GAME OVER
            konec.Invoke();
        }

        // Example: 125.7 s gives 2 minutes and 5 seconds, shown as 02:05.
        int minutes = Mathf.FloorToInt(remainingTime / 60);
        int seconds = Mathf.FloorToInt(remainingTime % 60);
        //https://learn.microsoft.com/en-us/dotnet/api/system.string.format?view=netframework-4.0#system-string-format(system-string-system-object-system-object-system-object) - format naleznete  zde. Oznaceni "00" znamena dve cislice. Pokud 1 => 01
        timerText.text = string.Format("{0:00}:{1:00}", minutes, seconds);    
    }
}
