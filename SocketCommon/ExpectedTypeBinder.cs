/*
 * Limits binary deserialization to the types it accepts and throws SerializationException for any
 * other type name. BindToType resolves the name without throwing. Allowed then checks the type
 * recursively: arrays by their element type, generic types by their definition and every argument,
 * and other types against the expected assembly and a fixed list of value-like types.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace SocketCommon
{
    /// <summary>
    /// 二进制反序列化只认期望的类型：期望类型所在程序集（mscorlib 除外）里的类型、基本类型、字符串、
    /// 枚举、decimal、DateTime、TimeSpan、Guid，以及由它们组成的数组和 System.Collections.Generic
    /// 的泛型集合；其他类型（委托等）不建出来，抛 SerializationException
    /// </summary>
    public class ExpectedTypeBinder : SerializationBinder
    {
        private Assembly mAssembly;

        public ExpectedTypeBinder(Type expected)
        {
            // The core library maps to null so that living in mscorlib never counts as belonging
            // to the expected assembly, because no real type has a null assembly.
            mAssembly = expected.Assembly == typeof(object).Assembly ? null : expected.Assembly;
        }

        public override Type BindToType(string assemblyName, string typeName)
        {
            // With false, an unresolvable name comes back as null instead of throwing, so it takes
            // the same rejection path.
            Type type = Type.GetType(typeName + ", " + assemblyName, false);
            if (type == null || !Allowed(type))
            {
                throw new SerializationException("Type not allowed: " + typeName + ", " + assemblyName);
            }
            return type;
        }

        private bool Allowed(Type type)
        {
            if (type.IsArray)
            {
                return Allowed(type.GetElementType());
            }
            if (type.IsGenericType)
            {
                Type definition = type.GetGenericTypeDefinition();
                // Example: List<int> passes here by namespace and then int as a primitive.
                // Func<int> is rejected because its definition is in neither the expected assembly
                // nor System.Collections.Generic.
                if (definition.Assembly != mAssembly && definition.Namespace != "System.Collections.Generic")
                {
                    return false;
                }
                foreach (Type argument in type.GetGenericArguments())
                {
                    if (!Allowed(argument))
                    {
                        return false;
                    }
                }
                return true;
            }
            return type.Assembly == mAssembly || type.IsPrimitive || type.IsEnum || type == typeof(string)
                || type == typeof(decimal) || type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid);
        }
    }
}
