/*
 * Has no behaviour: both Unity callbacks are empty.
 */
using UnityEngine;

public class DeleteButton : MonoBehaviour
{

    private void Start()
    {
    }

    private void Update()
    {
    }
}
