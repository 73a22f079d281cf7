/*
 * Manual test bench for BackActionController. Context-menu items register or unregister four empty
 * actions, and Escape runs the front one. Register one, two and three gives the order three, two,
 * one, so Escape runs three. It keeps running three until three is unregistered, and then Escape
 * runs two.
 */
using UnityEngine;

public class testbackOne : MonoBehaviour {

	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackActionController.BackAction();
        }
	}

    [ContextMenu("Register one")]
    void AddActionOne()
    {
        // Each call builds a new delegate, but delegate equality matches the same method and
        // object, so a second registration is ignored.
        BackActionController.RegisterBackAction(ActionOne);
    }

    [ContextMenu("Register two")]
    void AddActionTwo()
    {
        BackActionController.RegisterBackAction(ActionTwo);
    }

    [ContextMenu("Register three")]
    void AddActionThree()
    {
        BackActionController.RegisterBackAction(ActionThree);
    }

    [ContextMenu("Register four")]
    void AddActionFour()
    {
        BackActionController.RegisterBackAction(ActionFour);
    }


    [ContextMenu("UnRegister four")]
    void RemoveActionFour()
    {
        BackActionController.UnregisterBackAction(ActionFour);
    }

    [ContextMenu("UnRegister three")]
    void RemoveActionThree()
    {
        BackActionController.UnregisterBackAction(ActionThree);
    }

    [ContextMenu("UnRegister two")]
    void RemoveActionTwo()
    {
        BackActionController.UnregisterBackAction(ActionTwo);
    }

    [ContextMenu("UnRegister one")]
    void RemoveActionOne()
    {
        BackActionController.UnregisterBackAction(ActionOne);
    }

    void ActionOne()
    {
    }

    void ActionTwo()
    {
    }

    void ActionThree()
    {
    }

    void ActionFour()
    {
    }
}
