public partial class PopupController
{
    void Awake()
    {
        // The last PopupController to wake replaces any earlier static instance.
        instance = this;
        if (hideMoreAIOnInit)
            HideMoreAIObjects();
    }
}
