/*
 * Bundles several initializer types into one reusable setup step. A subclass lists the types in
 * Register through GivenThat and And, and the base constructor calls Register. When the bundle
 * itself runs as a setup step, SetUp hands each stored type, in registration order, to the unit
 * test's AddInitializer.
 */
using System;
using System.Collections.Generic;
using Behavioral.Private;

namespace Behavioral
{
    public abstract class InitializerCollection : IInitializer<IUnitTest>, IInitializationFluent
    {
        private ICollection<Type> initializerTypes;

        public InitializerCollection()
        {
            initializerTypes = new List<Type>();

            // Register runs inside the base constructor, before any subclass constructor body.
            // Fields that a subclass assigns in its own constructor are therefore still unset
            // during Register.
            Register();
        }

        protected abstract void Register();

        protected IInitializationFluent GivenThat<TInitializer>() where TInitializer : IInitializerMarker
        {
            // Store for future use
            initializerTypes.Add(typeof(TInitializer));

            return this;   
        }

        IInitializationFluent IInitializationFluent.And<TInitializer>()
        {
            // Store for future use
            GivenThat<TInitializer>();

            return this;
        }

        /// <summary>
        /// The unit test arrives through context. UnitTestBase.GivenThat stores the test under
        /// IUnitTest, and the runner's contextual path passes that value in here. A type registered
        /// twice is added twice.
        /// </summary>
        public void SetUp(ref IUnitTest unitTest)
        {
            foreach (var t in initializerTypes)
                unitTest.AddInitializer(t);
        }
    }
}
