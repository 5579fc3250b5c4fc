/*
 * Person holds a read-only name, age and profession, and each instance gets its own sequence
 * number from a counter shared by the class. Equality compares only that number, so two people
 * with identical fields still differ.
 */
using System;

namespace Test
{
    public class Person : IEquatable< Person >
    {
        private String        _name;
        private int           _age;
        private Profession    _career;

        static private int    _static_sequence = 0;
        private int           _sequence;

        public enum  Profession
        {
            Teacher,
            Nurse,
            Barber,
            Welder,
            Carpenter,
            Lawyer
        }

        public Person( String name, int age, Profession career )      {
            _name   = name;
            _age    = age;
            _career = career;
            // The lock makes the increment and read one step across threads, so numbers stay
            // unique; the first Person gets 1.
            lock (typeof(Person)) {
                _sequence = ++_static_sequence;
            }
        }

        public String   Name    {   get {   return _name;   }   }    
        public int      Age     {   get {   return _age;    }   }
        public Profession Career    { get { return _career; } }
        public int          Sequence   { get   { return _sequence;  }  }
        /// <summary>
        /// A null argument yields false.
        /// </summary>
        public bool     Equals( Person p )      { return p != null && Sequence == p.Sequence; }
    }
}
