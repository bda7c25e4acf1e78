/*
 * Exception for a missing resource; its Message is a fixed Chinese prefix followed by the stored
 * resource name.
 */
using System;

namespace Fenratro.Resource
{
    [Serializable]
    public class ResourceNotFoundException : Exception
    {
        private string m_ResourceName;

        public override string Message
        {
            get { return "找不到資源檔 " + m_ResourceName; }
        }

        public ResourceNotFoundException(string resourceName)
        {
            m_ResourceName = resourceName;
        }
    }
}
