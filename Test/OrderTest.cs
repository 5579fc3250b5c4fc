/*
 * Tests that a MultiList keeps one sorted order per value of an enum, switched through ActiveList,
 * and that items with equal keys stay in the order they were added. Each test builds a fresh list
 * through NewList with a name comparer and an age comparer. It then reads that list by
 * enumeration, by index or through the find methods. The tests also cover clearing, searches that
 * match nothing, and choosing an enum value past the number of lists.
 */
using NUnit.Framework;

using DorsaLio.Collections;
using DorsaLio.Collections.Exception;

namespace Test
{
    /// <summary>
    /// Each test builds its own list, so these tests run in any order and apart from UnitTest.
    /// </summary>
    [TestFixture]
    public class OrderTest
    {
        /// <summary>
        /// Name pairs with nameComparer and Age with ageComparer, following the order of the
        /// comparers passed to the constructor.
        /// </summary>
        private enum By     { Name, Age };
        private enum Spaced { A = 0, B = 5 };

        UnitTest.NameComparer   nameComparer = new UnitTest.NameComparer();
        UnitTest.AgeComparer    ageComparer  = new UnitTest.AgeComparer();

        MultiList<Person> NewList( params Person[] people )
        {
            MultiList<Person>   ml = new MultiList<Person>( typeof( By ), nameComparer, ageComparer );

            foreach ( Person p in people )
                ml.Add( p );
            return ml;
        }

        [Test]
        public void A01_EqualKeysKeepAddedOrder()
        {
            Person  a = new Person( "Kim", 30, Person.Profession.Nurse );
            Person  b = new Person( "Bo",  10, Person.Profession.Nurse );
            Person  c = new Person( "Kim", 20, Person.Profession.Nurse );
            Person  d = new Person( "Max", 30, Person.Profession.Nurse );
            Person  e = new Person( "Kim",  5, Person.Profession.Nurse );
            Person  f = new Person( "Al",  30, Person.Profession.Nurse );
            MultiList<Person>   ml = NewList( a, b, c, d, e, f );

            ml.ActiveList = By.Name;
            // Names sort Al, Bo, Kim, Max, and the three Kims keep their added order a, c, e.
            CollectionAssert.AreEqual( new Person[] { f, b, a, c, e, d }, ml );
            ml.ActiveList = By.Age;
            // Ages sort 5, 10, 20, then the three 30s in added order a, d, f.
            CollectionAssert.AreEqual( new Person[] { e, b, c, a, d, f }, ml );
            // The indexer reads the active Age order, where index 3 is the first age-30 item, a.
            Assert.AreEqual( a, ml[ 3 ] );

            // The first equal key found is the first one added, in every order.
            Assert.AreEqual( a, ml.Find( ageComparer, 30 ) );
            CollectionAssert.AreEqual( new Person[] { a, c, e }, ml.FindMultiple( By.Name, nameComparer, "Kim" ) );
            IndexRange  range = ml.FindIndexes( By.Age, ageComparer, 30 );
            // The age-30 run spans indexes 3 to 5, and End is inclusive, so it reaches f.
            Assert.AreEqual( a, ml.GetObject( By.Age, range.Start ) );
            Assert.AreEqual( f, ml.GetObject( By.Age, range.End ) );

            // Searching by an item gives the whole run of items equal to it.
            Assert.AreEqual( 2, ml.FindIndex( By.Name, e ) );
            // The Kim run covers indexes 2 to 4 in name order, so e gives its start and a gives
            // its end.
            Assert.AreEqual( 4, ml.FindLastIndex( By.Name, a ) );
        }

        [Test]
        public void A02_ClearEmptiesEveryOrder()
        {
            MultiList<Person>   ml = NewList( new Person( "Kim", 30, Person.Profession.Nurse ),
                                              new Person( "Bo",  10, Person.Profession.Nurse ) );
            ml.Clear();

            Assert.AreEqual( 0, ml.Count );
            // Switching orders after Clear shows that the inactive order was emptied too.
            ml.ActiveList = By.Age;
            CollectionAssert.IsEmpty( ml );
        }

        [Test]
        public void A03_MissGivesNothing()
        {
            MultiList<Person>   ml = NewList( new Person( "Kim", 30, Person.Profession.Nurse ) );

            IndexRange  range = ml.FindIndexes( By.Name, nameComparer, "Zed" );
            Assert.AreEqual( 0, range.Count );
            CollectionAssert.IsEmpty( range );

            // Searching with a Person uses the Age order's comparer, and age 44 matches nobody.
            Person[]    people = ml.FindMultiple( By.Age, new Person( "Zed", 44, Person.Profession.Nurse ) );
            Assert.AreEqual( 0, people.Length );
        }

        [Test]
        public void A04_SortOrderPastTheListsThrows()
        {
            // Spaced has two values, so two lists, but B's value 5 is past them.
            MultiList<Person>   ml = new MultiList<Person>( typeof( Spaced ), nameComparer, ageComparer );

            // The throw comes from setting ActiveList, not from building the list.
            Assert.Throws<InvalidEnumeratorException>( delegate { ml.ActiveList = Spaced.B; } );
        }
    }
}
