/*
 * Carries only the string gyk, with no logic or checks.
 */
using System;

namespace kontirdotnet
{
    public class bevallas65A07ertekesites
    {
        public string gyk { get; set; }
    }
}
