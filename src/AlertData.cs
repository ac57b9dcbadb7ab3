/*
 * One queued alert: its title, its body text and the action its first button runs.
 */
using System;

internal class AlertData
{
    public string Title;

    public string Text;

    public Action FirstButtonAction;
}
