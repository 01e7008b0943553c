/*
 * Wraps a devizatip with two strings; the constructor creates dt, while displ and devrovnev start
 * null.
 */
using System;

namespace kontirdotnet
{
       public class devizatipdispl
       {
           public devizatip dt;
           public String displ { get; set; }
           public String devrovnev { get; set; }

           public devizatipdispl()
           {
               dt = new devizatip();
           }
       };
}
