/*
 * Computes n! by a loop; any n below 2 returns 1, and 5 gives 120.
 */
namespace CodeToTest1
{
    public class CodeToTest1
    {
        public int factorial(int n)
        {
            int result = 1;
            for (int i = 2; i <= n; i++)
                result *= i;
            return result;
        }
    }
}
