/*
 * Serializable note-macro configuration: lists of macros and macro groups, each macro holding
 * text, a default note group and an integer group id.
 */
namespace CalsaLia.Statistics.UserOptions;

using System;
using System.Collections.Generic;
using CalsaLia.Statistics.UserOptions.Entities.Macros;

[Serializable]
public class ConfigNoteMacros
{
    public List<NoteMacro> Macros;

    public List<NoteMacroGroup> MacroGroups;
}

[Serializable]
public class NoteMacro
{
    public string Text;

    public string DefaultNoteGroup;

    public int MacroGroupId;
}
