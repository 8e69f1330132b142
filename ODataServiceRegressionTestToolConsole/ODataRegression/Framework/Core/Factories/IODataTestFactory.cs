/*
 * Declares one method by which implementations supply a list of ODataTest objects.
 */
using System.Collections.Generic;
using ODataRegression.Framework.Core.TestOM;

namespace ODataRegression.Framework.Core.Factories
{
    public interface IODataTestFactory
    {
        List<ODataTest> CreateTestList();
    }
}
