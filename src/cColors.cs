/*
 * Exposes two colors through static fields. These hold the defaults until Start copies in this
 * instance's inspector values, so anything reading them earlier sees the defaults.
 */
using UnityEngine;

public class cColors : MonoBehaviour
{
    public static Color correct = new Color(0.050980393f, 0.39607844f, 0f, 1f);
    public static Color incorrect = new Color(0.6039216f, 0.14117648f, 0f, 1f);

    [SerializeField]
    Color _correct = new Color(0.050980393f, 0.39607844f, 0f, 1f);

    [SerializeField]
    Color _incorrect = new Color(0.6039216f, 0.14117648f, 0f, 1f);

    void Start()
    {
        correct = _correct;
        incorrect = _incorrect;
    }
}
