namespace LorroTia.EvriVia.UtilitiesStandard.Mapping
{
    /// <summary>
    /// Copies the values of an object of one type onto an existing object of the other type, in
    /// both directions.
    /// </summary>
    public abstract class Mapper<T1, T2>
    {
        public void Map(T1 source, T2 target)
        {
            this.Perform(source, target);
        }

        public void Map(T2 source, T1 target)
        {
            this.Perform(source, target);
        }

        /// <summary>Maps onto a new object; a null source gives null.</summary>
        public T2 Map(T1 source)
        {
            if (source == null)
            {
                return default(T2);
            }

            var target = System.Activator.CreateInstance<T2>();
            this.Perform(source, target);
            return target;
        }

        /// <summary>Maps onto a new object; a null source gives null.</summary>
        public T1 Map(T2 source)
        {
            if (source == null)
            {
                return default(T1);
            }

            var target = System.Activator.CreateInstance<T1>();
            this.Perform(source, target);
            return target;
        }

        protected abstract void Perform(T1 source, T2 target);

        protected abstract void Perform(T2 source, T1 target);
    }
}
