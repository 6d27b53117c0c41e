using System;

namespace Managers
{
    /// <summary>
    /// Today's month and day, and the listeners that change a scene's background to suit them.
    /// </summary>
    public static class Date
    {
        public static int month => DateTime.Now.Month;

        public static int day => DateTime.Now.Day;

        public static Action<int, int> changeBackground = delegate { };
    }
}
