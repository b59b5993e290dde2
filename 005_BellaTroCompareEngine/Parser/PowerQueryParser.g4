// Parser of the Power Query formula language (M). document() reads a whole section document
// (section Section1; shared Query1 = let ... in ...;) or a single expression document;
// expression() reads one expression, as held by a query step.
parser grammar PowerQueryParser;

options { tokenVocab = PowerQueryLexer; }

// Documents
document
    : section_document EOF
    | expression EOF
    ;

section_document
    : record_literal? SECTION generalized_identifier? SEMI section_member*
    ;

section_member
    : record_literal? SHARED? generalized_identifier EQ expression SEMI
    ;

// Expressions
expression
    : let_expression
    | if_expression
    | each_expression
    | function_expression
    | error_raising_expression
    | error_handling_expression
    | logical_or_expression
    ;

let_expression
    : LET variable_list IN expression
    ;

variable_list
    : variable ( COMMA variable )*
    ;

variable
    : variable_name EQ expression
    ;

variable_name
    : IDENTIFIER
    ;

if_expression
    : IF expression THEN expression ELSE expression
    ;

each_expression
    : EACH expression
    ;

function_expression
    : LPAREN parameter_list? RPAREN return_type? ARROW expression
    ;

parameter_list
    : parameter ( COMMA parameter )*
    ;

// A parameter may be marked optional: (x, optional y as number) => ...
parameter
    : IDENTIFIER? IDENTIFIER ( AS nullable_primitive_type )?
    ;

return_type
    : AS nullable_primitive_type
    ;

error_raising_expression
    : ERROR expression
    ;

error_handling_expression
    : TRY expression ( OTHERWISE expression )?
    ;

logical_or_expression
    : logical_and_expression ( OR logical_and_expression )*
    ;

logical_and_expression
    : is_expression ( AND is_expression )*
    ;

is_expression
    : as_expression ( IS nullable_primitive_type )*
    ;

as_expression
    : coalesce_expression ( AS nullable_primitive_type )*
    ;

coalesce_expression
    : equality_expression ( COALESCE equality_expression )*
    ;

equality_expression
    : relational_expression ( ( EQ | NE ) relational_expression )*
    ;

relational_expression
    : additive_expression ( ( LT | GT | LE | GE ) additive_expression )*
    ;

additive_expression
    : multiplicative_expression ( ( PLUS | MINUS | AMP ) multiplicative_expression )*
    ;

multiplicative_expression
    : metadata_expression ( ( STAR | SLASH ) metadata_expression )*
    ;

metadata_expression
    : unary_expression ( META unary_expression )?
    ;

unary_expression
    : ( PLUS | MINUS | NOT ) unary_expression
    | type_expression
    ;

type_expression
    : TYPE primary_type
    | primary_expression
    ;

// Primary expressions, with field access, item access and invocation as postfixes
primary_expression
    : primary_expression_base postfix*
    ;

postfix
    : LBRACKET generalized_identifier RBRACKET QUESTION?
    | LBRACKET field_selector_list RBRACKET QUESTION?
    | LBRACE expression RBRACE QUESTION?
    | LPAREN argument_list? RPAREN
    | BANG generalized_identifier
    ;

primary_expression_base
    : literal_expression
    | list_expression
    | record_expression
    | identifier_expression
    | section_access_expression
    | parenthesized_expression
    | implicit_field_access
    | not_implemented_expression
    | HASH_KEYWORD
    ;

literal_expression
    : NUMBER
    | TEXT
    | NULL
    | TRUE
    | FALSE
    ;

identifier_expression
    : AT? IDENTIFIER
    ;

section_access_expression
    : IDENTIFIER BANG generalized_identifier
    ;

parenthesized_expression
    : LPAREN expression RPAREN
    ;

not_implemented_expression
    : ELLIPSIS
    ;

implicit_field_access
    : LBRACKET generalized_identifier RBRACKET QUESTION?
    | LBRACKET field_selector_list RBRACKET QUESTION?
    ;

field_selector_list
    : LBRACKET generalized_identifier RBRACKET ( COMMA LBRACKET generalized_identifier RBRACKET )*
    ;

argument_list
    : expression ( COMMA expression )*
    ;

list_expression
    : LBRACE ( item ( COMMA item )* )? RBRACE
    ;

item
    : expression ( DOTDOT expression )?
    ;

record_expression
    : LBRACKET ( field ( COMMA field )* )? RBRACKET
    ;

record_literal
    : record_expression
    ;

field
    : generalized_identifier EQ expression
    ;

// A field name may hold several words and keywords ([Unit Price], [type]).
generalized_identifier
    : generalized_identifier_part+
    ;

generalized_identifier_part
    : IDENTIFIER | NUMBER | keyword
    ;

keyword
    : AND | AS | EACH | ELSE | ERROR | FALSE | IF | IN | IS | LET | META | NOT | NULL | OR
    | OTHERWISE | SECTION | SHARED | THEN | TRUE | TRY | TYPE
    ;

// Types
nullable_primitive_type
    : IDENTIFIER? IDENTIFIER
    | NULL
    | TYPE
    ;

primary_type
    : IDENTIFIER IDENTIFIER?
    | NULL
    | record_type
    | list_type
    | table_type
    | function_type
    | LPAREN primary_type RPAREN
    | primary_expression
    ;

record_type
    : LBRACKET ( field_specification ( COMMA field_specification )* ( COMMA ELLIPSIS )? | ELLIPSIS )? RBRACKET
    ;

field_specification
    : IDENTIFIER? generalized_identifier ( EQ primary_type )?
    ;

list_type
    : LBRACE primary_type RBRACE
    ;

table_type
    : IDENTIFIER record_type
    ;

function_type
    : IDENTIFIER LPAREN parameter_list? RPAREN return_type
    ;
