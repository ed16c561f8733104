/*
 * Serializable macro group record holding a Guid identifier and a display name.
 */
namespace CalsaLia.Statistics.UserOptions.Entities.Macros;

using System;

[Serializable]
public class NoteMacroGroup
{
    public Guid Id;
    public string Name;
}
