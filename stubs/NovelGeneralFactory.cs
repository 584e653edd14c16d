// A stand-in for the host program's SDK (NovelGeneralFactoryNS): the object factory. On first use
// it takes a creator from every DLL in the program's folder that has a public class
// NovelGeneralFactoryNS.DllMain, and the stubs' own creator of the image window and controller,
// and builds objects by class name through them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using NovelGeneralCreatorNS;
using NovelImageInterface;

namespace NovelGeneralFactoryNS
{
    public class NovelGeneralFactory
    {
        private static NovelGeneralFactory m_instance = null;
        private static readonly object m_lock = new object();
        private List<INovelGeneralCreator> m_listCreator = new List<INovelGeneralCreator>();

        public static NovelGeneralFactory Instance()
        {
            lock (m_lock)
            {
                if (m_instance == null)
                    m_instance = new NovelGeneralFactory();
                return m_instance;
            }
        }

        private NovelGeneralFactory()
        {
            m_listCreator.Add(new NovelImageCreator());
            foreach (string strFile in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
            {
                try
                {
                    Type typeMain = Assembly.LoadFrom(strFile).GetType("NovelGeneralFactoryNS.DllMain");
                    if (typeMain == null || !typeMain.IsPublic)
                        continue;
                    object dllMain = Activator.CreateInstance(typeMain);
                    INovelGeneralCreator creator = typeMain.GetMethod("CreateGFCreator").Invoke(dllMain, null) as INovelGeneralCreator;
                    if (creator != null)
                        m_listCreator.Add(creator);
                }
                catch (Exception)
                {
                    // 无法加载的 DLL 跳过
                }
            }
        }

        /// <summary>
        /// Asks the creator whose GFClassList holds the name; null when no creator lists it.
        /// </summary>
        public object CreateObject(string strClassName)
        {
            foreach (INovelGeneralCreator creator in m_listCreator)
            {
                if (Array.IndexOf(creator.GFClassList, strClassName) >= 0)
                    return creator.CreateObject(strClassName);
            }
            return null;
        }
    }
}
