using System.Configuration;

namespace FieldCal
{
    /// <summary>
    /// The RefPrograms section of the application's config: the reference meters offered on the
    /// Reference Connection tab, each with the commands that set it up and read it.
    /// </summary>
    public class RefPrograms : ConfigurationSection
    {
        public static RefPrograms GetConfig()
        {
            return (RefPrograms)ConfigurationManager.GetSection("RefPrograms");
        }

        [ConfigurationProperty("Ref")]
        public Ref Ref
        {
            get { return (Ref)this["Ref"]; }
        }
    }

    public class Ref : ConfigurationElementCollection
    {
        public RefElement this[int index]
        {
            get { return (RefElement)BaseGet(index); }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new RefElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((RefElement)element).name;
        }
    }

    public class RefElement : ConfigurationElement
    {
        [ConfigurationProperty("name", IsKey = true, IsRequired = true)]
        public string name
        {
            get { return (string)this["name"]; }
        }

        // Command line run by Setup; its output lines fill the setup text, and exit code 0 enables Connect.
        [ConfigurationProperty("setup", IsRequired = true)]
        public string setup
        {
            get { return (string)this["setup"]; }
        }

        // Command line run by Connect; {0} is the setup text, and each output line is a flow reading.
        [ConfigurationProperty("reader", IsRequired = true)]
        public string reader
        {
            get { return (string)this["reader"]; }
        }
    }
}
