// Lexer of the Power Query formula language (M): the tokens of section documents and of the
// step formulas that queries hold. Generated to C# with the antlr4 tool (see the README).
lexer grammar PowerQueryLexer;

// Whitespace and comments
WS              : [ \t\r\n\u000B\u000C\u00A0\u2028\u2029\p{Zs}]+ -> skip ;
SINGLE_COMMENT  : '//' ~[\r\n\u2028\u2029]* -> skip ;
DELIM_COMMENT   : '/*' .*? '*/' -> skip ;

// Keywords
AND             : 'and' ;
AS              : 'as' ;
EACH            : 'each' ;
ELSE            : 'else' ;
ERROR           : 'error' ;
FALSE           : 'false' ;
IF              : 'if' ;
IN              : 'in' ;
IS              : 'is' ;
LET             : 'let' ;
META            : 'meta' ;
NOT             : 'not' ;
NULL            : 'null' ;
OR              : 'or' ;
OTHERWISE       : 'otherwise' ;
SECTION         : 'section' ;
SHARED          : 'shared' ;
THEN            : 'then' ;
TRUE            : 'true' ;
TRY             : 'try' ;
TYPE            : 'type' ;
HASH_KEYWORD    : '#binary' | '#date' | '#datetime' | '#datetimezone' | '#duration'
                | '#infinity' | '#nan' | '#sections' | '#shared' | '#table' | '#time' ;

// Literals
NUMBER          : HEX_NUMBER | DECIMAL_NUMBER ;
TEXT            : '"' ( '""' | ~'"' )* '"' ;

// Identifiers: a regular identifier may hold dots (Table.SelectRows); a quoted one is #"...".
IDENTIFIER      : REGULAR_IDENTIFIER | QUOTED_IDENTIFIER ;

// Operators and punctuators
ELLIPSIS        : '...' ;
DOTDOT          : '..' ;
ARROW           : '=>' ;
COALESCE        : '??' ;
LE              : '<=' ;
GE              : '>=' ;
NE              : '<>' ;
EQ              : '=' ;
LT              : '<' ;
GT              : '>' ;
PLUS            : '+' ;
MINUS           : '-' ;
STAR            : '*' ;
SLASH           : '/' ;
AMP             : '&' ;
LPAREN          : '(' ;
RPAREN          : ')' ;
LBRACKET        : '[' ;
RBRACKET        : ']' ;
LBRACE          : '{' ;
RBRACE          : '}' ;
COMMA           : ',' ;
SEMI            : ';' ;
AT              : '@' ;
QUESTION        : '?' ;
BANG            : '!' ;
DOT             : '.' ;

fragment HEX_NUMBER         : '0' [xX] [0-9a-fA-F]+ ;
fragment DECIMAL_NUMBER     : DIGITS ( '.' DIGITS )? EXPONENT? | '.' DIGITS EXPONENT? ;
fragment DIGITS             : [0-9]+ ;
fragment EXPONENT           : [eE] [+-]? DIGITS ;
fragment REGULAR_IDENTIFIER : IDENTIFIER_START IDENTIFIER_PART* ( '.' IDENTIFIER_START IDENTIFIER_PART* )* ;
fragment QUOTED_IDENTIFIER  : '#"' ( '""' | ~'"' )* '"' ;
fragment IDENTIFIER_START   : [\p{L}\p{Nl}_] ;
fragment IDENTIFIER_PART    : [\p{L}\p{Nl}\p{Nd}\p{Pc}\p{Mn}\p{Mc}\p{Cf}] ;
