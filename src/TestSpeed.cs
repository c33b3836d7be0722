using UnityEngine;
/// <summary>
/// Empty test component. Its lifecycle methods and trigger handler do nothing.
/// </summary>
public class TestSpeed : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void TestSpeedFunc()
    {
        Vector3 left = Vector3.zero;
    }
    void OnTriggerEnter(Collider other)
    {

    }
}
