/*
 * Holds an empty internal class with no members, fields or behaviour.
 */
using System;

namespace Syrovio.Dalieco.Backend.Converter
{
    internal class NamespaceDoc
    {
    }
}
