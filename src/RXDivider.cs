/*
 * An attribute that marks a group of inspector fields with a header and optional subtitle text.
 */
using UnityEngine;

public class RXDivider : PropertyAttribute
{
    public string header, subtitle;

    public RXDivider(string header, string subtitle) { }
    public RXDivider(string header) { }
    public RXDivider() { }
}
