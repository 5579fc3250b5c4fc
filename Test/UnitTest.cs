using System;
using System.Collections.Generic;

using NUnit.Framework;

using DorsaLio.Collections;
using DorsaLio.Collections.Exception;

namespace Test
{
    [TestFixture]
    public class UnitTest
    {
        /// <summary>
        /// The order of these constants must match the order of the comparers passed to the
        /// MultiList constructor; each constant picks its sorted list.
        /// </summary>
        private enum PersonSortCriteria { Name, Age, Career    };
        
        public class NameComparer : MultiList<Person>.ITypeComparer< String >
        {
            public int Compare( Person p1, Person p2 )  { return p1.Name.CompareTo( p2.Name ); }
            public int Compare( Person p,  String name ) { return p.Name.CompareTo( name ); }
        }

        public class AgeComparer : MultiList<Person>.ITypeComparer< int >
        {
            /// <summary>
            /// Subtraction is fine for realistic ages but would overflow for values near
            /// int.MinValue or int.MaxValue.
            /// </summary>
            public int Compare( Person p1, Person p2 )  { return p1.Age - p2.Age; }
            public int Compare( Person p,  int age ) { return p.Age - age; }
        }

        public class CareerComparer : MultiList<Person>.ITypeComparer< Person.Profession >
        {
            public int Compare( Person p1, Person p2 ) { return p1.Career.CompareTo( p2.Career ); }
            /// <summary>
            /// Enum CompareTo orders by the underlying value, so careers sort in declaration order,
            /// Teacher first and Lawyer last.
            /// </summary>
            public int Compare( Person p, Person.Profession career ) { return p.Career.CompareTo( career ); }
        }

        // using a single IComparer instance here but new ones can be passed 
        // in the constructor to shape the sort any way desired.
        NameComparer    nameComparer;
        AgeComparer     ageComparer;
        CareerComparer  careerComparer;

        MultiList<Person>   _ml;
        
        /// <summary>
        /// Runs once for the whole fixture, so every test shares one list and the tests depend on
        /// running in name order, A01 first.
        /// </summary>
        [TestFixtureSetUp] 
        public void Init()
        {
            nameComparer    = new NameComparer();
            ageComparer     = new AgeComparer();
            careerComparer  = new CareerComparer();

            _ml = new MultiList<Person>( typeof( PersonSortCriteria ), nameComparer, ageComparer, careerComparer );
        }
        
        
        [Test]
        public void A01_AddAndFind()
        {
            Person          tom  = new Person( "Tom", 56, Person.Profession.Welder );  

            _ml.Add( new Person( "Jim", 42, Person.Profession.Teacher ));
            _ml.Add( new Person( "Susan", 29, Person.Profession.Lawyer ));
            _ml.Add( new Person( "Arthur", 22, Person.Profession.Barber ));
            _ml.Add( tom );
            _ml.Add( new Person( "Betty", 50, Person.Profession.Teacher ));
            _ml.Add( new Person( "Joe", 18, Person.Profession.Lawyer ));
            _ml.Add( new Person( "Sandra", 25, Person.Profession.Carpenter ));
            _ml.Add( new Person( "Andy", 56, Person.Profession.Barber ));
            _ml.Add( new Person( "Ty", 19, Person.Profession.Carpenter ));
            _ml.Add( new Person( "Bea", 33, Person.Profession.Nurse ));
            // Three people named Andy give the name sort a run of equal keys, which A02 expects to
            // find as a range of 3.
            _ml.Add( new Person( "Andy", 20, Person.Profession.Carpenter ));            // New Andy
            // No other Teacher is named Andy, so this entry only adds a third Andy to the name
            // sort.
            _ml.Add( new Person( "Andy", 21, Person.Profession.Teacher ));              // New Andy, No Andy in Teacher sort

            int         index = _ml.FindIndex( PersonSortCriteria.Name, nameComparer, "Tom" );       // find in name list
            Assert.AreNotEqual( index, MultiList<Person>.NotFound );
            Console.WriteLine( "Found 'Tom' in Name sort at position " + index );

            // Find Andy
            index = _ml.FindIndex( PersonSortCriteria.Name, nameComparer, "Andy" );       // find in name list
            Assert.AreNotEqual( index, MultiList<Person>.NotFound );
            Console.WriteLine( "Found 'Andy' in Name sort at position " + index );

            // and find the last Andy
            int         lastIndex = _ml.FindLastIndex( PersonSortCriteria.Name, nameComparer, "Andy" );
            // With three Andys the first and last index in the name sort must differ.
            Assert.AreNotEqual( index, lastIndex );

            // using TryFind
            Person      p;
            bool        found;
            found = _ml.TryFind<String>(         PersonSortCriteria.Name,   nameComparer,    "Tom", out p );    
            Assert.IsTrue( found ); Assert.AreEqual( tom, p );

            p = _ml.Find<String>( PersonSortCriteria.Name, nameComparer,    "Tom" );                                                  // get the Tom instance using Find()
            Assert.AreEqual( tom, p );
            
            // Tom and Andy are both 56; Tom was added first, so the Age list holds him first.
            found = _ml.TryFind<int>(            PersonSortCriteria.Age,    ageComparer,        56, out p );    
            Assert.IsTrue( found ); Assert.AreEqual( tom, p );

            p = _ml.Find<String>( PersonSortCriteria.Name, nameComparer,    "Tom" );                                                  // get the Tom instance using Find()
            Assert.AreEqual( tom, p );

            found = _ml.TryFind<Person.Profession>( PersonSortCriteria.Career, careerComparer, Person.Profession.Welder, out p );    
            Assert.IsTrue( found ); Assert.AreEqual( tom, p );

            p = _ml.Find<Person.Profession>( PersonSortCriteria.Career, careerComparer,   Person.Profession.Welder );              // get the Tom instance using Find()
            Assert.AreEqual( tom, p );

            // Ages 42 and 56 both exist but 44 falls between them, so the search must report
            // NotFound rather than a nearby position.
            index   = _ml.FindIndex<int>( PersonSortCriteria.Age, ageComparer, 44 );             // Jim@42yrs.old to Tom@56   44 yrs. old is NOT IN the list
            Assert.AreEqual( index, MultiList<Person>.NotFound );

            index   = _ml.FindIndex<int>( PersonSortCriteria.Age, ageComparer, 25 );             // Sandra@25 is in the list
            Assert.AreNotEqual( index, MultiList<Person>.NotFound );

            // With duplicate keys FindIndex only promises some matching position, so only a
            // non-NotFound result is asserted.
            index   = _ml.FindIndex<Person.Profession>( PersonSortCriteria.Career, careerComparer, Person.Profession.Barber );      // Barber is not unique, just returns the first Barber found ( or one of the Barbers )
            Assert.AreNotEqual( index, MultiList<Person>.NotFound );
            Console.WriteLine( "Found 'Barber' in Profession sort at position " + index );

            index   = _ml.FindIndex<Person.Profession>( PersonSortCriteria.Career, careerComparer, Person.Profession.Carpenter );   // multiple carpenters. Returns the first carpenter found ( or one of the Carpenters )
            Assert.AreNotEqual( index, MultiList<Person>.NotFound );
            Console.WriteLine( "Found 'Carpenter' in Profession sort at position " + index );

            Dump( "\r\nAfter A01_AddAndFind..." );
        }

        [Test]
        public void A02_FindIndexes()
        {
            Person      p = _ml.Find<String>( PersonSortCriteria.Name, nameComparer, "Andy" );

            // FindIndexes and FindMultiple without a sort argument use the active list, so it must
            // be set before these calls.
            _ml.ActiveList  = PersonSortCriteria.Name;
            IndexRange  range = _ml.FindIndexes( p );
                        // The supplied Person instance is of the same type so IComparers  operate transparently...you can use any same-typed entities to find instance locations in the sorted lists
                        // Will use the nameComparer so entire range of Andy persons will be found
            Assert.AreEqual( 3, range.Count );
            Console.WriteLine( "Found Andy at offsets {0} through {1}", range.Start, range.End );

            // Searching by a Person compares with that list's construction comparer, so any Person
            // with the name Andy matches all three.
            Person[]    people = _ml.FindMultiple( p );                                                         // same sorting dorsalio
            Assert.AreEqual( 3, people.Length );

            people = _ml.FindMultiple( PersonSortCriteria.Name, p );                                            // run-time sort supplied as an arugment uses the nameComparer at construction time
            Assert.AreEqual( 3, people.Length );

            people = _ml.FindMultiple<String>( PersonSortCriteria.Name, nameComparer, "Andy" );                // run-time sort and new IComparer 
            Assert.AreEqual( 3, people.Length );

            people = _ml.FindMultiple<String>( nameComparer, "Andy" );                                         // new IComparer
            Assert.AreEqual( 3, people.Length );

            _ml.ActiveList  = PersonSortCriteria.Career;
            // The carpenters are Sandra, Ty and the 20-year-old Andy, giving a range of 3.
            range = _ml.FindIndexes<Person.Profession>( careerComparer, Person.Profession.Carpenter );   // multiple carpenters. Returns an offset range
            Assert.AreEqual( 3, range.Count );
            Console.WriteLine( "Found Carpenters at offsets {0} through {1}", range.Start, range.End );

            _ml.ActiveList = PersonSortCriteria.Age;
            // Tom and the first Andy are both 56, giving a range of 2.
            range   = _ml.FindIndexes<int>( ageComparer, 56 );                                                          // two 56.year old men
            Assert.AreEqual( 2, range.Count );
            Console.WriteLine( "Found 56 y.o. at offsets {0} through {1}", range.Start, range.End );
        }

        [Test]
        public void A03_Remove()
        {
            // find our Tom
            Person tom;
            // One removal takes the person out of every sorted list, not just the one searched.
            bool       found = _ml.TryFind( PersonSortCriteria.Name, nameComparer, "Tom", out tom );           // tom found in all of the lists with one call
            Assert.IsTrue( found );
            _ml.Remove( tom );

            // Betty @50 is a school teacher
            Person betty;
            // Betty is the only person aged 50, so the age search finds her.
            found = _ml.TryFind( PersonSortCriteria.Age, ageComparer, 50, out betty );
            Assert.IsTrue( found );
            _ml.Remove( betty );

            Dump( "\r\nAfter A02_Remove removing name 'Tom' and age 50..." );
        }

        [Test]
        public void A04_Remove()
        {
            // Sandra, Ty, Andy are all carpenters
            Person      p;
            int         carpentersFound = 0;

            // Each pass removes the found carpenter, so the loop ends once none remain; it finds 3
            // only if A03 left the carpenters in place.
            while ( _ml.TryFind( PersonSortCriteria.Career, careerComparer, Person.Profession.Carpenter, out p ) )
            {
                ++carpentersFound;
                _ml.Remove( p );
            }

            // See...TryFind will find one of the Carpenters. We should have found all of them and removed them all.
            Assert.AreEqual( 3, carpentersFound );

            Dump( "\r\nAfter A03_Remove removing 'Carpenter'..." );
        }

        [Test]
        public void B01_EnumeratorTypeExpectedException()
        {
            // Pass a type that is not Enum-derived.
            try { 
                new MultiList< Person>(/* Enum-derived type that Person is not! */ typeof( Person ), 
                                        nameComparer, ageComparer, careerComparer ); 
                // Reached only if the constructor accepts a non-enum type, which counts as a
                // failure.
                Assert.Fail( "Expected EnumeratorTypeExpectedException" );
            }

            catch ( EnumeratorTypeExpectedException )   {}
            catch ( System.Exception )                  { Assert.Fail( "Expected EnumeratorTypeExpectedException" ); }
        }

        [Test]
        public void B02_InsufficientIComparerCount()
        {
            // Pass too few IComparers for enumerator constants
            try { 
                // The enum has three constants but only two comparers are given, so construction
                // must fail.
                new MultiList< Person>( typeof( PersonSortCriteria ) /* 3 items */, 
                                        nameComparer, ageComparer ); /* 2 Comparers... need 3 */    
                Assert.Fail( "Expected InsufficientIComparerCount" );
            }

            catch ( InsufficientIComparerCountException )   {}
            catch ( System.Exception )                      { Assert.Fail( "Expected InsufficientIComparerCount" ); }
        }
        
        enum bogusEnumerator { should, cause, exception };

        [Test]              
        public void B03_InvalidEnumeratorException()
        {
            // Use an invalid enumerator for a valid operation.
            try { 
                // The constant belongs to a different enum than the one the list was built with,
                // so it must be rejected even though the comparer and key are valid.
                _ml.FindIndex( bogusEnumerator.exception, nameComparer, "Tom" );        // valid call if bogusEnumerator.exception were actually in the list but it isn't.
                Assert.Fail( "Expected InvalidEnumeratorException" );
            }

            catch ( InvalidEnumeratorException )    {}
            catch ( System.Exception )              { Assert.Fail( "Expected InvalidEnumeratorException" ); }
        }

        [Test]              
        public void B04_MultiListObjectNotFoundException()
        {
            try { 
                // No one named Oprah was ever added, so Find must throw instead of returning null.
                Person p = _ml.Find<String>( PersonSortCriteria.Name, nameComparer, "Oprah" );
                Assert.Fail( "Expected MultiListObjectNotFoundException" );
            }

            catch ( MultiListObjectNotFoundException )              {}
            catch ( System.Exception )                              { Assert.Fail( "Expected MultiListObjectNotFoundException" ); }
        }

        void Dump( String comment )
        {
            Console.WriteLine( comment );
            DumpList( PersonSortCriteria.Name );
            DumpList( PersonSortCriteria.Age );
            DumpList( PersonSortCriteria.Career );
        }

        void DumpList( PersonSortCriteria attribute )
        {
            // Count is read first so the enumeration can be checked to yield every stored person
            // once.
            int     personCount = _ml.Count;
            int     count       = 0;

            Console.WriteLine( "list sorted by " + attribute );
            // Setting the active list selects which sort order the foreach walks.
            _ml.ActiveList = attribute;

            foreach ( Person p in _ml )   
                Console.WriteLine( "{0}.\t{1}, {2}, {3}", count++, p.Name, p.Age, p.Career );

            // Each sorted list must hold exactly the same number of people as the collection.
            Assert.AreEqual( personCount, count );
            Console.WriteLine( "" );
        }
    }
}
