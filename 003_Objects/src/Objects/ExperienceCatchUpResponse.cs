/*
 * A backend response whose body carries one integer amount of experience to add.
 */
using System;

namespace Objects
{
    [Serializable]
    public partial class ExperienceCatchUpResponse : BackendResponse
    {
        public ExperienceCatchUp body;
    }

    [Serializable]
    public class ExperienceCatchUp
    {
        public int experienceToAdd;
    }
}
