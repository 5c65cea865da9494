/*
 * Two validation kinds, Digit and String, numbered 0 and 1 by default.
 */
using System;

namespace ResourceLibrary.ValidationRules
{
    public enum ValidationType
    {
        Digit,
        String
    }
}
