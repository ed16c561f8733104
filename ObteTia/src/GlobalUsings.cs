// ObteTia's controls take their helpers (UIElementExtensions: AnimateOpacity, ContainsParentUntil, ...) from the
// Common library without naming it in each file.
global using Common;
