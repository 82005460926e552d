/*
 * Holds a condition badge's icon, count text and condition index; Awake publishes the newest badge
 * as instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConditionManager : MonoBehaviour
{
    public static ConditionManager instance;
    public Image conditionImage;
    public Text conditionCount;
    public int conditionType;

    void Start()
    {

    }

    void Awake()
    {
        instance = this;
    }

    void Update()
    {

    }
}
